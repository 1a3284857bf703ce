/*
 * Controls the bottom bar. It routes the main footer buttons to scene changes and lets the scene
 * that shows the bar attach handlers to the tab, skill and pass-through buttons. Awake wires each
 * footer button once, while each Set…ClickEvent method replaces all listeners on its button, so
 * only the latest handler runs. The remaining methods switch buttons on, off or between visual
 * states through interactable, active state, text color, scale, or a sprite loaded from Resources
 * by a name ending in an on/off suffix.
 */
using Evolve;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Footer : MonoBehaviour
{
    /// <summary>
    /// Signature of the handlers raised before leaving for the clothes, album or item scene.
    /// </summary>
    public delegate void SceneChangeEvent();

    [SerializeField]
    private Button[]   footerButtons;

    [SerializeField]
    private GameObject AlbumButtons;
    [SerializeField]
    private GameObject CharaButtons;

    [SerializeField]
    private Button collectionTabButton;
    [SerializeField]
    private Button enemyTabButton;

    [SerializeField]
    private Button aoiTabButton;
    [SerializeField]
    private Button hikariTabButton;
    [SerializeField]
    private Button akaneTabButton;

    [SerializeField]
    private GameObject skillButtons;

    [SerializeField]
    private Button skillButton;
    [SerializeField]
    private GameObject skillButtonObj;
    [SerializeField]
    private Text skillButtonText;

    [SerializeField]
    private GameObject throughButtonObj;
    [SerializeField]
    private Button throughButton;

    [SerializeField]
    private GameObject homeButton;

    /// <summary>
    /// Sprite name suffix kept across calls. ChangeButtonCollor keeps the previous value when
    /// page_num matches none of its constants.
    /// </summary>
    private string btn_kind;

    public event SceneChangeEvent sceneChangeEvent;

    private void Awake()
    {
        SetEvent();
    }

    private void SetEvent()
    {
        for (int i = 0; i < footerButtons.Length; i++)
        {
            int index = i; // 参照ではなく値をコピーするのがミソ
            footerButtons[i].onClick.AddListener(() =>
            {
                PressFooterButton(index);
                // The sound plays after PressFooterButton has already asked for the scene change.
                SoundManager.Instance.PlaySE("Se/button_push");
            });
        }
    }

    private void PressFooterButton(int i)
    {
        EV_Debug.Log("press:" + i);

        switch (i)
        {
            // Indexes follow the order of footerButtons. Index 3 goes to the game scene without
            // raising sceneChangeEvent, and any other index does nothing.
            case 0:
                sceneChangeEvent();
                SceneManager.Instance.GoToScene(new SceneManager.Scene(SceneConfig.PATH_CLOTHES), true);
                break;
            case 1:
                sceneChangeEvent();
                SceneManager.Instance.GoToScene(new SceneManager.Scene(SceneConfig.PATH_ALBUM), true);
                break;
            case 2:
                sceneChangeEvent();
                SceneManager.Instance.GoToScene(new SceneManager.Scene(SceneConfig.PATH_ITEM), true);
                break;
            case 3:
                SceneManager.Instance.GoToScene(new SceneManager.Scene(SceneConfig.PATH_GAME), true);
                break;
            default:
                break;
        }
    }

    // playシーンでのみ使うので、playシーンからフッター表示して下さい
    public void SetThroughButtonClickEvent(UnityAction action)
    {
        // Clearing first makes each call replace the handler rather than stack another, so calling
        // this again still runs one action per click.
        throughButton.onClick.RemoveAllListeners();
        throughButton.onClick.AddListener(action);
    }

    public void SetSkillButtonClickEvent(UnityAction action)
    {
        skillButton.onClick.RemoveAllListeners();
        skillButton.onClick.AddListener(action);
    }
    //図鑑
    public void SetCollectionClickEvent(UnityAction action)
    {
        collectionTabButton.onClick.RemoveAllListeners();
        collectionTabButton.onClick.AddListener(action);
    }
    public void SetEnemyClickEvent(UnityAction action)
    {
        enemyTabButton.onClick.RemoveAllListeners();
        enemyTabButton.onClick.AddListener(action);
    }
    //キャラ切り替え
    public void SetAoiTabClickEvent(UnityAction action)
    {
        aoiTabButton.onClick.RemoveAllListeners();
        aoiTabButton.onClick.AddListener(action);
    }
    public void SetHikariTabClickEvent(UnityAction action)
    {
        hikariTabButton.onClick.RemoveAllListeners();
        hikariTabButton.onClick.AddListener(action);
    }
    public void SetAkaneTabClickEvent(UnityAction action)
    {
        akaneTabButton.onClick.RemoveAllListeners();
        akaneTabButton.onClick.AddListener(action);
    }

	/// <summary>
	/// Only blocks clicks; the tab stays visible and keeps its listener.
	/// </summary>
	public void SetAkaneTabNotActive()
	{
		akaneTabButton.interactable = false;
	}

	public void SetAoiTabNotActive()
	{
		aoiTabButton.interactable = false;
	}

    public void SetButtonsNotActive()
    {
        for (int i = 0; i < footerButtons.Length; i++)
        {
            footerButtons[i].interactable = false;
        }
    }

    public void SetButtonsActive()
    {
        for (int i = 0; i < footerButtons.Length; i++)
        {
            footerButtons[i].interactable = true;
        }
    }

    /// <summary>
    /// Shows the pass-through button in place of the home button, disabled until
    /// throughButtonSetActive is called.
    /// </summary>
    public void SetThroughButton() 
    {
        throughButtonObj.SetActive(true);
        homeButton.SetActive(false);
        throughButton.interactable = false;
    }

    public void throughButtonSetActive()
    {
        throughButton.interactable = true;
    }

    /// <summary>
    /// Initial skill state: the group is shown, the button is disabled, the label is grey and the
    /// scale is reset to 1.
    /// </summary>
    public void SetSkillButton() 
    {
        skillButtons.SetActive(true);
        skillButton.interactable = false;
        skillButtonText.color = Color.grey;
        Vector3 scale = skillButtonObj.transform.localScale;
        scale.x = 1;
        scale.y = 1;
        skillButtonObj.transform.localScale = scale;
    }

    /// <summary>
    /// Leaves the button clickable; it only greys the label, shows the object and resets the scale
    /// to 1.
    /// </summary>
    public void SkillButtonNotActive()
    {
        skillButtonObj.SetActive(true);
        skillButton.interactable = true;
        skillButtonText.color = Color.grey;
        Vector3 scale = skillButtonObj.transform.localScale;
        scale.x = 1; 
        scale.y = 1;
        skillButtonObj.transform.localScale = scale;
    }

    public void skillButtonSetActive()
    {
        skillButtonObj.SetActive(true);
        skillButton.interactable = true;
        skillButtonText.color = Color.yellow;
        Vector3 scale = skillButtonObj.transform.localScale;
        // Grows relative to the current scale, so each call adds another 0.2. Two calls with no
        // SetSkillButton or SkillButtonNotActive in between give 1.4.
        scale.x += 0.2f;
        scale.y += 0.2f;
        skillButtonObj.transform.localScale = scale;
    }

    public void SetAlbumButtons()
    {
        AlbumButtons.SetActive(true);
    }

    public void SetCharaButtons()
    {
        CharaButtons.SetActive(true);
    }

    public void ChangeButtonCollor(int page_num)
    {
        if (page_num == GameConstants.CLOTHES_SCENE_NUM)
        {
            btn_kind = "clothes_on";
        }
        else if (page_num == GameConstants.COLLECTION_SCENE_NUM) 
        {
            btn_kind = "collection_on";
        }
        else if (page_num == GameConstants.ITEM_SCENE_NUM)
        {
            btn_kind = "item_on";
        }

        // page_num is both the scene constant compared above and the index into footerButtons, so
        // those constants must match the button order.
        Sprite sprite = Resources.Load<Sprite>(ResourcesConfig.BUTTON_IMAGE_PATH + btn_kind);
        footerButtons[page_num].GetComponent<Image>().sprite = sprite;
    }

    /// <summary>
    /// Loads sprites that turn one of the two album tabs on and the other off; any other kind
    /// changes nothing.
    /// </summary>
    public void ChangeAlbumButtonsCollor(int kind)
    {
        //エネミーのときは図鑑ボタンを押して帰ってきた時の対策で"collection_on"に変更 
        if (kind == GameConstants.COLLECTION_TAB_NUM)  
        {
            btn_kind = "enemy_off";
            Sprite spriteEnemy = Resources.Load<Sprite>(ResourcesConfig.ITEM_TAB_IMAGE_PATH + btn_kind);
            enemyTabButton.GetComponent<Image>().sprite = spriteEnemy;

            btn_kind = "collection_on";
            Sprite spriteAlbum = Resources.Load<Sprite>(ResourcesConfig.ITEM_TAB_IMAGE_PATH + btn_kind);
            collectionTabButton.GetComponent<Image>().sprite = spriteAlbum;
        }
        //図鑑のときはエネミーボタンを押して帰ってきた時の対策で"enemy_on"に変更 
        else if (kind == GameConstants.ENEMY_TAB_NUM) 
        {
            btn_kind = "collection_off";
            Sprite spriteAlbum = Resources.Load<Sprite>(ResourcesConfig.ITEM_TAB_IMAGE_PATH + btn_kind);
            collectionTabButton.GetComponent<Image>().sprite = spriteAlbum;

            btn_kind = "enemy_on";
            Sprite spriteEnemy = Resources.Load<Sprite>(ResourcesConfig.ITEM_TAB_IMAGE_PATH + btn_kind);
            enemyTabButton.GetComponent<Image>().sprite = spriteEnemy;
        }
    }

    public void ChangeCharaButtonsCollor(int kind)
    {
        // All three start as off, so at most one tab shows on, and an unknown kind leaves every
        // tab off.
        string hikariButtonPath = "hikari_off";
        string aoiButtonPath = "aoi_off";
        string akaneButtonPath = "akane_off";

        if (kind == GameConstants.HIKARI_NUM)
        {   
            hikariButtonPath = "hikari_on";
        }
        else if (kind == GameConstants.AKANE_NUM)
        {   
            akaneButtonPath = "akane_on";
        }
        else if (kind == GameConstants.AOI_NUM)
        {   
            aoiButtonPath = "aoi_on";
        }

        Sprite hikariSprite = Resources.Load<Sprite>(ResourcesConfig.ITEM_TAB_IMAGE_PATH + hikariButtonPath);
        Sprite akaneSprite = Resources.Load<Sprite>(ResourcesConfig.ITEM_TAB_IMAGE_PATH + akaneButtonPath);
        Sprite aoiSprite = Resources.Load<Sprite>(ResourcesConfig.ITEM_TAB_IMAGE_PATH + aoiButtonPath);

        hikariTabButton.GetComponent<Image>().sprite = hikariSprite;
        akaneTabButton.GetComponent<Image>().sprite = akaneSprite;
        aoiTabButton.GetComponent<Image>().sprite = aoiSprite;

    }

}
