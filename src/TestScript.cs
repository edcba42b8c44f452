/*
 * On start, dresses the character through CharacterCustomization using the shirt, pants and shoes
 * indices set in the Inspector. A part whose flag is off is left as it was.
 */
using UnityEngine;

public class TestScript : MonoBehaviour
{
    public CharacterCustomization CharacterCustomization;

    public bool shirtOn;
    public bool pantsOn;
    public bool shoesOn;

    /// <summary>
    /// Range only limits the Inspector slider. The value is passed to SetElementByIndex unchanged,
    /// and only when the matching On flag is true.
    /// </summary>
    [Range(0, 9)]
    public int intPants;
    [Range(0, 9)]
    public int intShirt;
    [Range(0, 9)]
    public int intShoes;

    // Start is called before the first frame update
    void Start()
    {
        if (shirtOn)
        {
            CharacterCustomization.SetElementByIndex(CharacterCustomization.ClothesPartType.TShirt, intShirt);
        }

        if (pantsOn)
        {
            CharacterCustomization.SetElementByIndex(CharacterCustomization.ClothesPartType.Pants, intPants);
        }

        if (shoesOn)
        {
            CharacterCustomization.SetElementByIndex(CharacterCustomization.ClothesPartType.Shoes, intShoes);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
