using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A number drawn as one digit image per child; the number is kept in `number` and written to the
/// Text on the object, if it has one.
/// </summary>
public class SpriteNumber : MonoBehaviour
{
    public Sprite[] numSprites;

    [System.NonSerialized]
    public float number;

    public void setNumber(float num)
    {
        number = num;
        showDigits(((int)num).ToString());
    }

    public void setNumber(int num)
    {
        number = num;
        showDigits(num.ToString());
    }

    void showDigits(string digits)
    {
        Text text = GetComponent<Text>();
        if (text)
        {
            text.text = digits;
        }
        for (int i = transform.childCount; i < digits.Length; i++)
        {
            new GameObject("num").AddComponent<Image>().transform.SetParent(transform, false);
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            GameObject digitObj = transform.GetChild(i).gameObject;
            digitObj.SetActive(i < digits.Length);
            if (i < digits.Length)
            {
                int digit = digits[i] - '0';
                digitObj.name = digits[i].ToString();
                digitObj.GetComponent<Image>().sprite = digit >= 0 && digit < numSprites.Length ? numSprites[digit] : null;
            }
        }
    }
}
