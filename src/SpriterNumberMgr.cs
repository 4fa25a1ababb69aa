using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Digit sprites of each number style: shows a number's digits on a row of images.
/// </summary>
public class SpriterNumberMgr : MonoBehaviour
{
    [Serializable]
    public class NumSprites
    {
        public Sprite[] sprites;
    }

    public static SpriterNumberMgr self;
    // One table of the ten digits per UiMgr.NumSpriteEnum.
    public NumSprites[] numSprites;

    void Awake()
    {
        self = this;
    }

    // The digits go left to right on the first images; the images left over are hidden.
    public void SetImageNumber(int num, Image[] images, UiMgr.NumSpriteEnum numSpriteEnum)
    {
        string digits = num.ToString();
        for (int i = 0; i < images.Length; i++)
        {
            images[i].gameObject.SetActive(i < digits.Length);
            if (i < digits.Length)
                images[i].sprite = numSprites[(int)numSpriteEnum].sprites[digits[i] - '0'];
        }
    }
}
