/*
 * Skips ahead by running the game at ten times speed until 30 seconds of scaled time pass, which
 * takes about three real seconds. During this the cursor is hidden and locked and the Obi solver
 * is paused. Afterwards normal speed, the cursor and the solver are restored, and the UI selection
 * is cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class FastForward : MonoBehaviour
{
    EventSystem myEventSystem;
    public Obi.ObiSolver obiSolver;

	private void Start()
	{
        myEventSystem = EventSystem.current;
	}

	public void AdvanceTime()
    {
        StartCoroutine(TimeAdvance());
    }

    IEnumerator TimeAdvance()
	{
        //to attempt to fix mask problem:
        obiSolver.enabled = false;

        float startTime = Time.time;
        Time.timeScale = 10f;
        Cursor.visible = false;
        Cursor.lockState = CursorLockMode.Locked;

        while (Time.time < startTime + 30f)
        {
            yield return null;
        }

        myEventSystem.SetSelectedGameObject(null);
        //to attempt to fix mask problem:
        obiSolver.enabled = true;

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
        Time.timeScale = 1f;
    }
}
