/*
 * Shows a damage number of up to three digits by taking digit sprites from one of five styles,
 * playing an animation that matches the digit count and launching the Rigidbody2D with a velocity
 * chosen by type. Shoot is the entry point and calls SetImage, which uses GetSprite for each
 * digit.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 浮空伤害数字 每个伤害数字预制体上挂载脚本
/// </summary>
public class FloatNumber : MonoBehaviour
{
    [SerializeField]
    private Image[] nums;              //从右到左
    [SerializeField]
    private Sprite[] style0;
    [SerializeField]
    private Sprite[] style1;
    [SerializeField]
    private Sprite[] style2;
    [SerializeField]
    private Sprite[] style3;
    [SerializeField]
    private Sprite[] style4;
    [SerializeField]
    private Animator anim;
    [SerializeField]
    private Rigidbody2D body2d;

    public void Shoot(int type, int num)
    {
        if (type == 5)
        {
            // The miss case returns before SetImage, so the digit images keep their previous
            // sprites.
            anim.SetTrigger("miss");
            body2d.bodyType = RigidbodyType2D.Kinematic;
            body2d.velocity = new Vector2(0f, 5f);
            return;
        }
        SetImage(type, num);
        if (type == 3)
        {
            body2d.bodyType = RigidbodyType2D.Dynamic;
            // The int overload of Random.Range excludes its maximum, so x is -2, -1, 0 or 1.
            body2d.velocity = new Vector2(UnityEngine.Random.Range(-2,2), 15f);
        }
        else if (type == 4)
        {
            body2d.bodyType = RigidbodyType2D.Dynamic;
            body2d.velocity = new Vector2(1f, 10f);
        }
        else
        {
            // Types 0, 1, 2 and any other value rise at a fixed speed on a kinematic body; only 3
            // and 4 are dynamic, so gravity acts on them.
            body2d.bodyType = RigidbodyType2D.Kinematic;
            body2d.velocity = new Vector2(0f, 5f);
        }
    }

    public void SetImage(int type,int num)
    {
        // A negative number sets no sprites and plays no trigger.
        if (num < 0)
            return;
        // Digits are taken ones, tens, hundreds to match the right-to-left nums order; 1234 gives
        // 4, 3, 2, so only the lowest three digits appear.
        int ge = num % 10;
        int shi = num % 100 / 10;
        int bai = num / 100 % 10;
        nums[0].sprite = GetSprite(type, ge);
        nums[1].sprite = GetSprite(type, shi);
        nums[2].sprite = GetSprite(type, bai);
        
        // The trigger is chosen by digit count: 7 plays ge, 42 plays shi, 350 plays bai.
        if(num < 10)
        {
            anim.SetTrigger("ge");
        }
        else if(num < 100)
        {
            anim.SetTrigger("shi");
        }
        else
        {
            anim.SetTrigger("bai");
        }
    }

    private Sprite GetSprite(int style,int num)
    {
        if (style == 1)
            return style1[num];
        if (style == 2)
            return style2[num];
        if (style == 3)
            return style3[num];
        if (style == 4)
            return style4[num];
        // Any style other than 1 to 4, including 0 and 5, falls back to style0; num must be 0 to 9
        // to index the array.
        return style0[num];
    }
}
