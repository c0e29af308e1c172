/*
 * Shows the selected character's decorated portrait and, for the four characters with an alternate
 * skin (IDs 5, 0, 1 and 4), a two-button skin picker with a checkmark. Start caches each of those
 * characters' skin choice from TempData. RefreshUI reads that cache to pick the portrait sprite,
 * the button icons and the checkmark slot, and BtnSkin writes a new choice to both the cache and
 * TempData. A stored choice doubles as the btnSkin index: 0 is the first button, and 1 is the
 * second and the one that selects the alternate sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarUI : MonoBehaviour
{
    [SerializeField] private Image[] imgChar; // 裝飾角色 img
    [SerializeField] private GameObject skinUI = null; // 沒角色變色的不秀
    [SerializeField] private RectTransform checkmark = null;
    [SerializeField] private GameObject[] btnSkin; // scale button
    [Header("assets")]
    [SerializeField] private Sprite[] imgChars, avatars, avatarIcon;

    /// <summary>
    /// Per-character skin choice, used as a btnSkin index and, when 1, as the switch to the
    /// alternate portrait.
    /// </summary>
    private int avatarTan, avatarJot, avatarKak, avatarDio;
    private Sprite sprite;
    private int characterID;

    private void Start()
    {
        avatarTan = TempData.GetAvatarTan();
        avatarJot = TempData.GetAvatarJot();
        avatarKak = TempData.GetAvatarKak();
        avatarDio = TempData.GetAvatarDio();
    }
    public void RefreshUI(int charID)
    {
        characterID = charID;
        RefreshAvatar();
        // Only these four IDs have skins; any other character hides the picker, and RefreshAvatar
        // falls back to imgChars[charID].
        if (characterID == 5 || characterID == 0 || characterID == 1 || characterID == 4)
        {
            skinUI.SetActive(true);
            RefreshAvatarIcon();
            if (characterID == 5) SetSkinCheckmarkPosition(avatarTan);
            else if (characterID == 0) SetSkinCheckmarkPosition(avatarJot);
            else if (characterID == 1) SetSkinCheckmarkPosition(avatarKak);
            else if (characterID == 4) SetSkinCheckmarkPosition(avatarDio);
        }
        else
        {
            skinUI.SetActive(false);
        }
    }
    private void RefreshAvatar()
    {
        // Example: characterID 0 with avatarJot 1 takes avatars[1]; with avatarJot 0, or for a
        // character without skins, the sprite is imgChars[characterID], so imgChars needs a slot
        // per character ID.
        if (characterID == 5 && avatarTan == 1) sprite = avatars[0]; // tan
        else if (characterID == 0 && avatarJot == 1) sprite = avatars[1]; // jota
        else if (characterID == 1 && avatarKak == 1) sprite = avatars[2]; // kak
        else if (characterID == 4 && avatarDio == 1) sprite = avatars[3]; // dio
        else sprite = imgChars[characterID];
        // 裝飾角色 img
        imgChar[0].sprite = sprite;
        imgChar[1].sprite = sprite;
    }
    private void RefreshAvatarIcon()
    {
        // Icons come in pairs, two per character in the order 5, 0, 1, 4, so avatarIcon needs
        // eight entries.
        if (characterID == 5)
        {
            btnSkin[0].GetComponent<Image>().sprite = avatarIcon[0]; // classic
            btnSkin[1].GetComponent<Image>().sprite = avatarIcon[1]; // jail
        }
        else if (characterID == 0)
        {
            btnSkin[0].GetComponent<Image>().sprite = avatarIcon[2]; // anchor
            btnSkin[1].GetComponent<Image>().sprite = avatarIcon[3]; // beach
        }
        else if (characterID == 1)
        {
            btnSkin[0].GetComponent<Image>().sprite = avatarIcon[4]; // climax
            btnSkin[1].GetComponent<Image>().sprite = avatarIcon[5]; // halloween
        }
        else if (characterID == 4)
        {
            btnSkin[0].GetComponent<Image>().sprite = avatarIcon[6]; // GYROMAN
            btnSkin[1].GetComponent<Image>().sprite = avatarIcon[7]; // TechnoChesten
        }
    }
    private void SetSkinCheckmarkPosition(int i)
    {
        // Moves the checkmark to the world position of button i, so i must be a valid btnSkin
        // index.
        checkmark.position = btnSkin[i].GetComponent<RectTransform>().position;
    }

    public void BtnSkin(int id)
    {
        // Reselecting the current skin returns before the sound, the save and the refresh.
        if (characterID == 5 && id == avatarTan) return;
        if (characterID == 0 && id == avatarJot) return;
        if (characterID == 1 && id == avatarKak) return;
        if (characterID == 4 && id == avatarDio) return;
        // playsound
        PersistentSingleton<SoundManager>.Instance.PlaySystemSE(2);
        if (characterID == 5)
        {
            avatarTan = id;
            TempData.SetAvatarTan(avatarTan);
        }
        else if (characterID == 0)
        {
            avatarJot = id;
            TempData.SetAvatarJot(avatarJot);
        }
        else if (characterID == 1)
        {
            avatarKak = id;
            TempData.SetAvatarKak(avatarKak);
        }
        else if (characterID == 4)
        {
            avatarDio = id;
            TempData.SetAvatarDio(avatarDio);
        }
        RefreshAvatar();
        SetSkinCheckmarkPosition(id);
    }
}
