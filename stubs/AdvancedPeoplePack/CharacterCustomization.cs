// Stand-in for Advanced People Pack's CharacterCustomization: records the chosen clothes, hair and skin; changes no meshes.
using UnityEngine;

public class CharacterCustomization : MonoBehaviour
{
    public enum ClothesPartType { Hat, TShirt, Pants, Shoes, Accessory }

    // The chosen element per clothes part, indexed by (int)ClothesPartType; -1 is none.
    public int[] clothesIndex = new int[5];
    public int hairIndex, materialIndex;

    public void SetElementByIndex(ClothesPartType type, int index) => clothesIndex[(int)type] = index;
    public void SetHairByIndex(int index) => hairIndex = index;
    public void SetCharacterMaterialByIndex(int index) => materialIndex = index;
}
