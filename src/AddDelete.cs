/*
 * Keeps the player's own truths and dares as one-per-line text files under the persistent data
 * path, and rebuilds the scroll list of entries from them. Every change is mirrored into
 * gameManager's myOwnTruths and myOwnDares lists and its _addRemoveARule. Start must run first,
 * since it sets the file paths. The remove and edit handlers find the pressed row through the
 * EventSystem's selected button, its parent's name and the parent's txt_content child. Editing
 * starts in _editChallenges, which stores the old text and opens panel 3, and ends in
 * _checkTheTorD, which applies the change and returns to panel 2.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class AddDelete : MonoBehaviour {
    public UISetup gameManager;
    /// <summary>
    /// Set in Awake so other scripts can reach this component; the last one to wake holds it.
    /// </summary>
    public static AddDelete instance;
    public Text challengeField;
    /// <summary>
    /// These initial paths are replaced in Start with full paths under
    /// Application.persistentDataPath.
    /// </summary>
    public string fileNameT = "/truth.txt";
    public string fileNameD = "/dare.txt";
    public Transform challengeParent;
    public GameObject contentBlue, contentRed;
    /// <summary>
    /// Text of the entry being edited, set by _editChallenges and matched against file lines in
    /// _checkTheTorD.
    /// </summary>
    string oldChallenge = string.Empty;

    /// <summary>
    /// True when the edited entry started as a truth, that is, its row's parent name contains
    /// "Red"; _checkTheTorD compares it with the current toggle to detect a type change.
    /// </summary>
    bool isTruth = false;
    public Sprite selectedCircle, unSelectedCircle;
    public GameObject truthSide, dareSide;
    public Button tryToAddRule;

    void Awake()
    {
        instance = this;
    }

    void Start () {
        fileNameT = Application.persistentDataPath + "/truth.txt";
        fileNameD = Application.persistentDataPath + "/dare.txt";

        // CreateText returns an open writer; closing it at once leaves an empty file and frees the
        // handle for the readers and writers used later.
        if (!File.Exists(fileNameT))
        {
            File.CreateText(Application.persistentDataPath + "/truth.txt").Close();
        }

        if (!File.Exists(fileNameD))
        {
            File.CreateText(Application.persistentDataPath + "/dare.txt").Close();
        }
    }

    /// <summary>
    /// True if either file yields at least one line, blank lines included, since ReadLine returns
    /// an empty string rather than null for them.
    /// </summary>
    public bool _checkIfWeHaveTorD()
    {
        bool somethingInside = false;

        StreamReader reader = new StreamReader(fileNameD);
        string line = reader.ReadLine();

        while (line != null)
        {
            line = reader.ReadLine();
            somethingInside = true;
        }
        reader.Close();

        reader = new StreamReader(fileNameT);
        line = reader.ReadLine();

        while (line != null)
        {
            line = reader.ReadLine();
            somethingInside = true;
        }
        reader.Close();
        return somethingInside;
    }

    /// <summary>
    /// Counts every line of both files, blank ones too: with 3 dare lines and 2 truth lines, each
    /// non-null ReadLine adds one, giving 5.
    /// </summary>
    public int _checkHowManyTorD()
    {
        int count = 0;
        StreamReader reader = new StreamReader(fileNameD);
        string line = reader.ReadLine();

        while (line != null)
        {
            line = reader.ReadLine();

            count++;
        }
        reader.Close();

        reader = new StreamReader(fileNameT);
        line = reader.ReadLine();
        while (line != null)
        {
            line = reader.ReadLine();
            count++;
        }
        reader.Close();
        return count;
    }

    /// <summary>
    /// isDare picks the file. The input is trimmed and compared exactly, case included, with every
    /// existing line. A match shows the "alreadyAdded" popup and blank input adds nothing.
    /// Otherwise the text is sent out, appended to the file, added to gameManager's list and rule
    /// set, and the field is cleared.
    /// </summary>
    public void _addChallenge(bool isDare)
    {
        print("Added");
        string file = string.Empty;
        if (isDare)
        {
            file = fileNameD;
        }
        else
        {
            file = fileNameT;
        }

        
        bool sameWord = false;
        string[] fileContent = File.ReadAllLines(file);
        // Append mode puts the new entry at the end and keeps existing lines.
        StreamWriter writer = new StreamWriter(file, true);
        if (!challengeField.text.Trim().Equals(string.Empty))
        {
            sameWord = false;
            foreach (string line in fileContent)
            {
                if (line.Equals(challengeField.text.Trim()))
                {
                    sameWord = true;
                }
            }
            if (!sameWord)
            {
                StartCoroutine(_addDataToDatabase(challengeField.text.Trim(), isDare));
                writer.WriteLine(challengeField.text.Trim());
				if (isDare) {
					gameManager.myOwnDares.Add (challengeField.text.Trim ());
				} else {
					gameManager.myOwnTruths.Add (challengeField.text.Trim ());
				}
				gameManager._addRemoveARule(challengeField.text.Trim(), isDare, false);
				
                
                challengeField.text = string.Empty;
            }
            else
            {
                print("Again?");
                gameManager.gameObject.GetComponent<Functionality>()._showPopUpError("alreadyAdded");
            }
        }
        

        writer.Close();
    }

    /// <summary>
    /// The row's parent name overrides the argument: "Red" marks a truth row and "Blue" a dare row.
    /// If neither appears, the passed isDare is kept.
    /// </summary>
    public void _removeChallenge(bool isDare)
    {

        if (EventSystem.current.currentSelectedGameObject.transform.parent.gameObject.name.Contains("Red"))
        {
            isDare = false;
        }

        if (EventSystem.current.currentSelectedGameObject.transform.parent.gameObject.name.Contains("Blue"))
        {
            isDare = true;
        }

        string file = string.Empty;
        if (isDare)
        {
            file = fileNameD;
        }
        else
        {
            file = fileNameT;
        }

        // Only rows whose parent name contains "content" are handled; any other selection leaves
        // files and UI untouched.
        if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.transform.parent.name.Contains("content"))
        {
            string[] temp = File.ReadAllLines(file);
            for (int i = 0; i < temp.Length; i++)
            {
                // Every line equal to the row's text matches, so duplicates are all removed from
                // the file, the rule set and the list.
                if (temp[i].Equals(EventSystem.current.currentSelectedGameObject.transform.parent.Find("txt_content").GetComponent<Text>().text))
                {
					gameManager._addRemoveARule(temp[i], isDare, true);

					if (isDare) {
						gameManager.myOwnDares.Remove (temp[i]);
					} else {
						gameManager.myOwnTruths.Remove (temp[i]);
					}
					// Blanked here and dropped below, so indices stay valid during the loop.
					temp[i] = string.Empty;
                }
            }

            // Keeps only non-empty lines, which also drops blank lines already in the file;
            // ["a","","b","a"] with "a" removed becomes ["b"].
            List<string> editedFile = new List<string>();
            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i] != null && !temp[i].Equals(string.Empty))
                {
                    editedFile.Add(temp[i]);
                }
            }

            temp = new string[editedFile.Count];

            int count = 0;
            foreach (string line in editedFile)
            {
                temp[count] = line;
                count++;
            }

            File.WriteAllLines(file, temp);

            // The row object is destroyed only after the file has been rewritten.
            Destroy(EventSystem.current.currentSelectedGameObject.transform.parent.gameObject);
        }
    }

    public void _loadChallenges()
    {
        // Walks the children backwards so the remaining indices stay valid.
        for (int i = challengeParent.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(challengeParent.transform.GetChild(i).gameObject);
        }

        //lets load the table
        string file = fileNameD;

        StreamReader reader = new StreamReader(file);
        string line = reader.ReadLine();

        while (line != null)
        {
            // Dares use the contentBlue template and truths, below, use contentRed;
            // _removeChallenge and _editChallenges tell the type from the row's parent name.
            GameObject go_Challenge = Instantiate(contentBlue, transform.position, Quaternion.identity);
            go_Challenge.transform.Find("txt_content").GetComponent<Text>().text = line;
            go_Challenge.transform.SetParent(challengeParent.transform);
            go_Challenge.SetActive(true);
            go_Challenge.GetComponent<RectTransform>().localScale = Vector3.one;
            // Gives the scroll view a large upward velocity after each row is added.
            challengeParent.GetComponentInParent<ScrollRect>().velocity = new Vector2(0, 10000);
            line = reader.ReadLine();
        }
        reader.Close();

        file = fileNameT;
        

        reader = new StreamReader(file);
        line = reader.ReadLine();
        
        while (line != null)
        {
            GameObject go_Challenge = Instantiate(contentRed, transform.position, Quaternion.identity);
            go_Challenge.transform.Find("txt_content").GetComponent<Text>().text = line;
            go_Challenge.transform.SetParent(challengeParent.transform);
            go_Challenge.SetActive(true);
            go_Challenge.GetComponent<RectTransform>().localScale = Vector3.one;
            challengeParent.GetComponentInParent<ScrollRect>().velocity = new Vector2(0, 10000);
            line = reader.ReadLine();
        }
        reader.Close();
    }

    /// <summary>
    /// Switches to edit mode, opens panel 3, sets the toggle to the row's type, stores the row's
    /// text in oldChallenge and prefills the input field with it; _checkTheTorD finishes the edit.
    /// </summary>
    public void _editChallenges()
    {
        LeaderboardRules.instance.isEdit = true;
        LeaderboardRules.instance._showPanel(3);
        if (EventSystem.current.currentSelectedGameObject.transform.parent.name.Contains("Red"))
        {
            isTruth = true;
            _selectT();
        }
        else
        {
            isTruth = false;
            _selectD();
        }
        oldChallenge = EventSystem.current.currentSelectedGameObject.transform.parent.Find("txt_content").GetComponent<Text>().text;
        LeaderboardRules.instance.addARule_panel.transform.Find("panel_addARule").Find("InputField").GetComponent<InputField>().text = oldChallenge;
        
    }

    /// <summary>
    /// Highlights the truth side in white with the selected circle and colours the dare side with
    /// colorsForNewGame[0]; _checkTheTorD reads truthSide's Image enabled state as the chosen type.
    /// </summary>
    public void _selectT()
    {
        truthSide.GetComponent<Image>().enabled = true;
        truthSide.transform.Find("Text").GetComponent<Text>().color = Color.white;
        truthSide.transform.Find("btn_selected").GetComponent<Image>().sprite = selectedCircle;
        dareSide.GetComponent<Image>().enabled = false;
        Color col = gameManager.hexToColor(gameManager.colorsForNewGame[0]);
        dareSide.transform.Find("Text").GetComponent<Text>().color = col;
        dareSide.transform.Find("btn_selected").GetComponent<Image>().sprite = unSelectedCircle;
    }

    /// <summary>
    /// Mirror of _selectT, using colorsForNewGame[2] for the unselected truth side.
    /// </summary>
    public void _selectD()
    {
        truthSide.GetComponent<Image>().enabled = false;
        Color col = gameManager.hexToColor(gameManager.colorsForNewGame[2]);
        truthSide.transform.Find("Text").GetComponent<Text>().color = col;
        truthSide.transform.Find("btn_selected").GetComponent<Image>().sprite = unSelectedCircle;
        dareSide.GetComponent<Image>().enabled = true;
        dareSide.transform.Find("Text").GetComponent<Text>().color = Color.white;
        dareSide.transform.Find("btn_selected").GetComponent<Image>().sprite = selectedCircle;
    }

    /// <summary>
    /// Confirm handler. Outside edit mode it adds the input as whichever side's Image is enabled.
    /// In edit mode it either moves the entry to the other type or rewrites it in place. Every path
    /// ends on panel 2 with the list reloaded.
    /// </summary>
    public void _checkTheTorD()
    {
        if (LeaderboardRules.instance.isEdit) //we are in the edit mode
        {
            bool isD = false;
            // True when the toggled side differs from the type recorded in isTruth, meaning the
            // entry moves to the other file.
            if (!isTruth && truthSide.GetComponent<Image>().enabled || isTruth && dareSide.GetComponent<Image>().enabled)
            {
                if (truthSide.GetComponent<Image>().enabled)
                {
                    isD = false;
                }
                else
                {
                    isD = true;
                }

                //delete the prev. one
                if (isD)
                {
                    // isD means the new type is dare, so the old entry leaves the truth file here;
                    // the else branch takes it out of the dare file.
                    string[] temp = File.ReadAllLines(fileNameT);

                    for (int i = 0; i < temp.Length; i++)
                    {
                        print(temp[i] + "_" + oldChallenge);
                        if (temp[i].Equals(oldChallenge))
                        {
                            print("h1re");
                            temp[i] = string.Empty;
                        }
                    }

                    List<string> editedFile = new List<string>();
                    for (int i = 0; i < temp.Length; i++)
                    {
                        if (temp[i] != null && !temp[i].Equals(string.Empty))
                        {
                            editedFile.Add(temp[i]);
                        }
                    }

                    temp = new string[editedFile.Count];

                    int count = 0;
                    foreach (string line in editedFile)
                    {
                        temp[count] = line;
                        count++;
                    }

                    File.WriteAllLines(fileNameT, temp);
                }
                else
                {
                    string[] temp = File.ReadAllLines(fileNameD);

                    for (int i = 0; i < temp.Length; i++)
                    {
                        print(temp[i] + "/ " + oldChallenge);
                        if (temp[i].Equals(oldChallenge))
                        {
                            print("h2re");
                            temp[i] = string.Empty;
                        }
                    }

                    List<string> editedFile = new List<string>();
                    for (int i = 0; i < temp.Length; i++)
                    {
                        if (temp[i] != null && !temp[i].Equals(string.Empty))
                        {
                            editedFile.Add(temp[i]);
                        }
                    }

                    temp = new string[editedFile.Count];

                    int count = 0;
                    foreach (string line in editedFile)
                    {
                        temp[count] = line;
                        count++;
                    }

                    File.WriteAllLines(fileNameD, temp);
                }
                // !isD is the old type, so the rule is removed under the type the entry had
                // before, and the matching list drops it.
                gameManager._addRemoveARule(oldChallenge, !isD, true);
                (isD ? gameManager.myOwnTruths : gameManager.myOwnDares).Remove(oldChallenge);

                //add the new one.
                if (truthSide.GetComponent<Image>().enabled)
                {
                    // The new text goes through _addChallenge, which trims it and rejects a
                    // duplicate already in the target file.
                    _addChallenge(false);
                }
                else
                {
                    _addChallenge(true);
                }
            }
            else
            {
                //we change without change of truth or dare 
                print("@");
                // Type unchanged: the side shown decides which file holds oldChallenge.
                if (truthSide.GetComponent<Image>().enabled)
                {
                    isD = false;
                }
                else
                {
                    isD = true;
                }

                string file = string.Empty;
                if (isD)
                {
                    file = fileNameD;
                }
                else
                {
                    file = fileNameT;
                }

                string[] temp = File.ReadAllLines(file);

                for (int i = 0; i < temp.Length; i++)
                {
                    // Each line equal to oldChallenge is replaced with the input field text as
                    // typed, untrimmed, and the rule and list swap the old text for the new.
                    if (temp[i].Equals(oldChallenge))
                    {
                        StartCoroutine(_addDataToDatabase(LeaderboardRules.instance.addARule_panel.transform.Find("panel_addARule").Find("InputField").GetComponent<InputField>().text, isD));
                        temp[i] = LeaderboardRules.instance.addARule_panel.transform.Find("panel_addARule").Find("InputField").GetComponent<InputField>().text;
                        gameManager._addRemoveARule(oldChallenge, isD, true);
                        gameManager._addRemoveARule(temp[i], isD, false);
                        (isD ? gameManager.myOwnDares : gameManager.myOwnTruths).Remove(oldChallenge);
                        (isD ? gameManager.myOwnDares : gameManager.myOwnTruths).Add(temp[i]);
                    }
                }

                // An empty new text is dropped here, so clearing the field during an edit deletes
                // the entry from the file.
                List<string> editedFile = new List<string>();
                for (int i = 0; i < temp.Length; i++)
                {
                    if (temp[i] != null && !temp[i].Equals(string.Empty))
                    {
                        editedFile.Add(temp[i]);
                    }
                }

                temp = new string[editedFile.Count];

                int count = 0;
                foreach (string line in editedFile)
                {
                    temp[count] = line;
                    count++;
                }

                File.WriteAllLines(file, temp);
            }
            // Edit mode ends here.
            LeaderboardRules.instance.isEdit = false;
        }
        else if (truthSide.GetComponent<Image>().enabled)
        {
            _addChallenge(false);
        }
        else
        {
            _addChallenge(true);
        }

        LeaderboardRules.instance._showPanel(2);
        _loadChallenges();
    }

	/// <summary>
	/// type true sends "Dare" and false sends "Truth"; nothing is sent when
	/// Application.internetReachability reports no network.
	/// </summary>
	IEnumerator _addDataToDatabase(string info, bool type)
    {
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			
			string typeString = string.Empty;
			if (type)
			{
				typeString = "Dare";
			}
			else
			{
				typeString = "Truth";
			}

			// The text is URL-escaped so spaces and symbols survive as one query value; language
			// comes from gameManager.
			string url = string.Format("http://sylavik.example/Carousel/addToDatabase.php?" +
				"language={0}" +
				"&type={1}" +
				"&info={2}",gameManager.language, typeString, WWW.EscapeURL(info));

			print(url);
			WWW connect = new WWW(url);
			// Yields one frame at a time until the request finishes, then logs the response text.
			while (!connect.isDone)
			{
				yield return null;
			}
			print(connect.text);
		}
    }
}
