/*
 * Runs a three-panel carousel under this object: Start picks the three of four catalogue entries
 * other than uiSetup.versionNo, fills each child panel with localized title, message, button label
 * and sprite, and wires the arrow and download buttons. MoveLeft and MoveRight only arm a slide by
 * flagging it and placing one panel off screen; Update then moves all three panels 50 units per
 * frame until the incoming one reaches x = 0, and reorders siblings so the next slide starts from
 * the new order. Update also starts a leftward slide after three idle seconds and turns a
 * horizontal swipe on a panel into a slide.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SimpleJSON;

public class SliderOurAds : MonoBehaviour
{

    public UISetup uiSetup;

    /// <summary>
    /// Cached child panels; they are re-read from sibling order before each slide because sliding
    /// reorders the children.
    /// </summary>
    GameObject ads1, ads2, ads3;

    /// <summary>
    /// Each flag stays set while its slide animates in Update; they also block touch handling and
    /// repeated button presses.
    /// </summary>
    bool moveLeftAllowed = false;
    bool moveRightAllowed = false;

    public Button btn_moveLeft, btn_moveRight;

    /// <summary>
    /// The three catalogue indices shown, in panel order; the download handlers use the same order.
    /// </summary>
    int[] stops;

    string[] messagesEN = { "Another fun game from our studio", "DOWNLOAD" };
    string[] messagesFR = { "Une exclusivité de notre studio!", "TÉLÉCHARGER" };

    string[] gamesTitlesEN = { "Truth of dare Family!", "Truth of dare Hot!", "Truth or dare Drinking!", "Would you rather!" };
    string[] gamesTitlesFR = { "Action ou Vérité Famille!", "Action ou Vérité Hot!", "Action ou Vérité Picole!", "Would you rather!" };

    /// <summary>
    /// Entries 0 to 3 are used for French, entries 4 to 7 for other languages, in the same order as
    /// the title arrays.
    /// </summary>
    string[] androidLinks = { "com.sylavik.actionouverite_family", "com.sylavik.actionouverite_hot", "com.sylavik.actionouverite_picole",  "com.sylavik.tupreferes",
                            "com.sylavik.truthordare_family", "com.sylavik.truthordare_hot", "com.sylavik.truthordare_drinking", "com.sylavik.tupreferes"};

    string[] iOsLinks = { "1154123857", "1154132490", "1154149511", "1149281412", "1154152797", "1154152809", "1154156297", "1149281412" };

    public UISetup gameManager;

    /// <summary>
    /// Idle seconds before Update starts an automatic leftward slide; lastActionTime is refreshed
    /// on every slide frame, so the wait counts from the end of the last slide.
    /// </summary>
    float timeToWait = 3.0f;
    float lastActionTime;

    /// <summary>
    /// Indexed by catalogue index up to 3, so each array needs at least four sprites.
    /// </summary>
    public Sprite[] allTexturesEN;
    public Sprite[] allTexturesFR;

    /// <summary>
    /// Panel under the current swipe; it is cleared only when a slide finishes.
    /// </summary>
    GameObject touchedObject;

    // Start is called before the first frame update
    void Start()
    {
        // Collects 0 to 3 minus versionNo in ascending order; for versionNo = 1 this gives {0, 2,
        // 3}. versionNo must be 0 to 3, otherwise all four indices qualify and the fourth write
        // runs past the three-slot array.
        stops = new int[3];
        int index = 0;
        for (int i = 0; i < 4; i++)
        {
            if (i != uiSetup.versionNo)
            {
                stops[index] = i;
                index++;
            }
        }

        // The left arrow starts the rightward slide and the right arrow starts the leftward slide.
        btn_moveLeft.onClick.AddListener(MoveRight);
        btn_moveRight.onClick.AddListener(MoveLeft);

        // Requires at least three children. Their order here fixes which catalogue entry each
        // panel shows for its whole lifetime.
        ads1 = transform.GetChild(0).gameObject;
        ads2 = transform.GetChild(1).gameObject;
        ads3 = transform.GetChild(2).gameObject;

        if (SystemInfo.deviceModel.Contains("iPad"))
        {
            ads1.transform.parent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 30);
        }

        // Each download button is bound to a fixed stops slot, so after the panels rotate it still
        // opens the entry shown on that panel.
        ads1.transform.Find("icon").transform.Find("btn_download").GetComponent<Button>().onClick.AddListener(_downloadOne);
        ads2.transform.Find("icon").transform.Find("btn_download").GetComponent<Button>().onClick.AddListener(_downloadTwo);
        ads3.transform.Find("icon").transform.Find("btn_download").GetComponent<Button>().onClick.AddListener(_downloadThree);


        // Text and sprites follow gameManager.language, but the download handlers choose store ids
        // by uiSetup.language.
        if (gameManager.language.Equals("FR"))
        {
            //ads1
            ads1.transform.Find("icon").transform.Find("txt_title").GetComponent<Text>().text = gamesTitlesFR[stops[0]];
            ads1.transform.Find("icon").transform.Find("txt_message").GetComponent<Text>().text = messagesFR[0];
            ads1.transform.Find("icon").transform.Find("txt_titleS").GetComponent<Text>().text = gamesTitlesFR[stops[0]];
            ads1.transform.Find("icon").transform.Find("txt_messageS").GetComponent<Text>().text = messagesFR[0];

            ads1.transform.Find("icon").transform.Find("btn_download").transform.Find("Text").GetComponent<Text>().text = messagesFR[1];

            ads1.transform.Find("icon").GetComponent<Image>().sprite = allTexturesFR[stops[0]];

            //ads2
            ads2.transform.Find("icon").transform.Find("txt_title").GetComponent<Text>().text = gamesTitlesFR[stops[1]];
            ads2.transform.Find("icon").transform.Find("txt_message").GetComponent<Text>().text = messagesFR[0];
            ads2.transform.Find("icon").transform.Find("txt_titleS").GetComponent<Text>().text = gamesTitlesFR[stops[1]];
            ads2.transform.Find("icon").transform.Find("txt_messageS").GetComponent<Text>().text = messagesFR[0];

            ads2.transform.Find("icon").transform.Find("btn_download").transform.Find("Text").GetComponent<Text>().text = messagesFR[1];

            ads2.transform.Find("icon").GetComponent<Image>().sprite = allTexturesFR[stops[1]];

            //ads3
            ads3.transform.Find("icon").transform.Find("txt_title").GetComponent<Text>().text = gamesTitlesFR[stops[2]];
            ads3.transform.Find("icon").transform.Find("txt_message").GetComponent<Text>().text = messagesFR[0];
            ads3.transform.Find("icon").transform.Find("txt_titleS").GetComponent<Text>().text = gamesTitlesFR[stops[2]];
            ads3.transform.Find("icon").transform.Find("txt_messageS").GetComponent<Text>().text = messagesFR[0];

            ads3.transform.Find("icon").transform.Find("btn_download").transform.Find("Text").GetComponent<Text>().text = messagesFR[1];

            ads3.transform.Find("icon").GetComponent<Image>().sprite = allTexturesFR[stops[2]];
        }
        else
        {
            //ads1
            ads1.transform.Find("icon").transform.Find("txt_title").GetComponent<Text>().text = gamesTitlesEN[stops[0]];
            ads1.transform.Find("icon").transform.Find("txt_message").GetComponent<Text>().text = messagesEN[0];

            ads1.transform.Find("icon").transform.Find("txt_titleS").GetComponent<Text>().text = gamesTitlesEN[stops[0]];
            ads1.transform.Find("icon").transform.Find("txt_messageS").GetComponent<Text>().text = messagesEN[0];

            ads1.transform.Find("icon").transform.Find("btn_download").transform.Find("Text").GetComponent<Text>().text = messagesEN[1];

            ads1.transform.Find("icon").GetComponent<Image>().sprite = allTexturesEN[stops[0]];

            //ads2
            ads2.transform.Find("icon").transform.Find("txt_title").GetComponent<Text>().text = gamesTitlesEN[stops[1]];
            ads2.transform.Find("icon").transform.Find("txt_message").GetComponent<Text>().text = messagesEN[0];
            ads2.transform.Find("icon").transform.Find("txt_titleS").GetComponent<Text>().text = gamesTitlesEN[stops[1]];
            ads2.transform.Find("icon").transform.Find("txt_messageS").GetComponent<Text>().text = messagesEN[0];

            ads2.transform.Find("icon").transform.Find("btn_download").transform.Find("Text").GetComponent<Text>().text = messagesEN[1];

            ads2.transform.Find("icon").GetComponent<Image>().sprite = allTexturesEN[stops[1]];

            //ads3
            ads3.transform.Find("icon").transform.Find("txt_title").GetComponent<Text>().text = gamesTitlesEN[stops[2]];
            ads3.transform.Find("icon").transform.Find("txt_message").GetComponent<Text>().text = messagesEN[0];
            ads3.transform.Find("icon").transform.Find("txt_titleS").GetComponent<Text>().text = gamesTitlesEN[stops[2]];
            ads3.transform.Find("icon").transform.Find("txt_messageS").GetComponent<Text>().text = messagesEN[0];

            ads3.transform.Find("icon").transform.Find("btn_download").transform.Find("Text").GetComponent<Text>().text = messagesEN[1];

            ads3.transform.Find("icon").GetComponent<Image>().sprite = allTexturesEN[stops[2]];
        }
    }

    /// <summary>
    /// Arms a leftward slide: the current first child is moved to x = 2000, and Update shifts all
    /// panels left until the current third child reaches x = 0.
    /// </summary>
    public void MoveLeft()
    {
        if (moveLeftAllowed == false)
        {
            lastActionTime = Time.time;
            // Re-reading by index picks up the order that earlier slides left behind.
            ads1 = transform.GetChild(0).gameObject;
            ads2 = transform.GetChild(1).gameObject;
            ads3 = transform.GetChild(2).gameObject;
            ads1.GetComponent<RectTransform>().localPosition = new Vector3(2000, 150, 0);
            moveLeftAllowed = true;
        }
    }

    /// <summary>
    /// Arms a rightward slide: the current third child is moved to x = -2000, and Update shifts all
    /// panels right until the current first child reaches x = 0.
    /// </summary>
    public void MoveRight()
    {
        if (moveRightAllowed == false)
        {
            lastActionTime = Time.time;
            ads1 = transform.GetChild(0).gameObject;
            ads2 = transform.GetChild(1).gameObject;
            ads3 = transform.GetChild(2).gameObject;
            ads3.GetComponent<RectTransform>().localPosition = new Vector3(-2000, 150, 0);
            moveRightAllowed = true;
        }
    }

    // Update is called once per frame
    void Update()
    {

        // Fires once after three quiet seconds; the comparison is on the real time elapsed since
        // the last action.
        if (Time.time - lastActionTime > timeToWait)
        {
            lastActionTime = Time.time;
            MoveLeft();
        }

        if (Input.touchCount > 0)
        {
            Vector2 TouchPos = Input.GetTouch(0).deltaPosition;

            // Swipes are ignored while a slide runs or while an earlier touched panel has not been
            // released by a finished slide.
            if (moveLeftAllowed == false && moveRightAllowed == false && touchedObject == null)
            {
                if (Input.touches[0].phase == TouchPhase.Began)
                {
                    // Only the currently selected UI object is checked, and only when its name
                    // contains "ads".
                    if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.name.Contains("ads"))
                    {
                        touchedObject = EventSystem.current.currentSelectedGameObject;
                    }
                }

                if (touchedObject != null)
                {
                    // Uses the first touch's movement since the last frame: a positive x delta
                    // (finger moving right) slides right, a negative one slides left, and zero
                    // does nothing.
                    if (TouchPos.x > 0 && touchedObject.name.Contains("ads"))
                    {
                        MoveRight();
                    }

                    if (TouchPos.x < 0 && touchedObject.name.Contains("ads"))
                    {
                        MoveLeft();
                    }
                }
            }


        }

        // Entrée de l'ads 1
        if (moveLeftAllowed)
        {
            lastActionTime = Time.time;
            // Both checks run in the same frame, so the step that brings ads3 to x <= 0 also ends
            // the slide; for example, from x = 1000 it takes 20 frames.
            if (ads3.GetComponent<RectTransform>().localPosition.x > 0)
            {
                ads1.GetComponent<RectTransform>().localPosition -= new Vector3(50, 0, 0);
                ads2.GetComponent<RectTransform>().localPosition -= new Vector3(50, 0, 0);
                ads3.GetComponent<RectTransform>().localPosition -= new Vector3(50, 0, 0);
            }

            // Snapping to exactly (0, 150) removes any overshoot left by the 50-unit steps.
            if (ads3.GetComponent<RectTransform>().localPosition.x <= 0)
            {
                moveLeftAllowed = false;
                touchedObject = null;
                ads3.GetComponent<RectTransform>().localPosition = new Vector3(0, 150, 0);
            }

            // Runs on every frame of the slide; sending the panel that left to the last sibling
            // slot makes the next MoveLeft pick a new first child.
            ads1.transform.SetSiblingIndex(2);
        }

        if (moveRightAllowed)
        {
            lastActionTime = Time.time;
            // This is the mirror of the leftward case: it steps until ads1 reaches x >= 0, then
            // snaps ads1 to (0, 150).
            if (ads1.GetComponent<RectTransform>().localPosition.x < 0)
            {
                ads1.GetComponent<RectTransform>().localPosition += new Vector3(50, 0, 0);
                ads2.GetComponent<RectTransform>().localPosition += new Vector3(50, 0, 0);
                ads3.GetComponent<RectTransform>().localPosition += new Vector3(50, 0, 0);
            }

            if (ads1.GetComponent<RectTransform>().localPosition.x >= 0)
            {
                moveRightAllowed = false;
                touchedObject = null;
                ads1.GetComponent<RectTransform>().localPosition = new Vector3(0, 150, 0);
            }

            // Moving the panel that entered from the left to the first sibling slot keeps the
            // child order matching the new layout for the next slide.
            ads3.transform.SetSiblingIndex(0);
        }

    }

    /// <summary>
    /// Opens the store entry for the first stops slot: androidLinks[stops[0]] for French, or the
    /// same index plus 4 otherwise.
    /// </summary>
    void _downloadOne()
    {
        if (uiSetup.language.Equals("FR"))
        {
            AppstoreHandler.Instance.openAppInStore(androidLinks[stops[0]]);
        }
        else
        {
            // Worked example: with stops {0, 2, 3}, _downloadTwo in English opens androidLinks[4 +
            // 2] = androidLinks[6].
            AppstoreHandler.Instance.openAppInStore(androidLinks[4 + (stops[0])]);
        }
    }

    void _downloadTwo()
    {
        if (uiSetup.language.Equals("FR"))
        {
            AppstoreHandler.Instance.openAppInStore(androidLinks[stops[1]]);
        }
        else
        {
            AppstoreHandler.Instance.openAppInStore(androidLinks[4 + (stops[1])]);
        }
    }

    void _downloadThree()
    {
        if (uiSetup.language.Equals("FR"))
        {
            AppstoreHandler.Instance.openAppInStore(androidLinks[stops[2]]);
        }
        else
        {
            AppstoreHandler.Instance.openAppInStore(androidLinks[4 + (stops[2])]);
        }
    }
}
