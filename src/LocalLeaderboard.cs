/*
 * Rebuilds a score table from the parallel playerName and playerScore lists on setup.
 * _refreshTheView destroys the old rows under content, copies each name and score pair into a
 * Player, and sorts the players by score, highest first. The top three go into fixed podium items,
 * and unused places are dimmed and blanked. Every player from fourth place on gets a row cloned
 * from a placeholder, and content's height is set to fit those rows. Player is a plain
 * name-and-score holder.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LocalLeaderboard : MonoBehaviour
{

    public UISetup setup;
	/// <summary>
	/// Rebuilt from scratch on every refresh.
	/// </summary>
	private List<Player> players;
	/// <summary>
	/// Three entries, index 0 for first place; each needs a txt_name child and a
	/// placeN_small/txt_score child matching its place.
	/// </summary>
	public GameObject[] itemPlayers1to3;
	/// <summary>
	/// Cloned once per player from fourth place down; each clone is activated, so the template
	/// itself can stay inactive.
	/// </summary>
	public GameObject itemPlayerPlaceHolder;
	public Transform content;

	public void _refreshTheView()
	{
		 // Iterating backwards keeps every index valid; Destroy only takes effect at the end of
		 // the frame, so childCount does not change during this loop.
		 for (int i = content.childCount- 1; i >= 0; i--)
		{
			Destroy(content.GetChild(i).gameObject);
		 }

		players = new List<Player>();

		// playerScore is read at the same index as playerName, so it needs at least as many
		// entries.
		for (int i = 0; i < setup.playerName.Count; i++)
		{
			Player player = new Player();
			player.Name = setup.playerName[i];
			player.Score = setup.playerScore[i];

			players.Add(player);
		}

		print ("Players:  " + players.Count);

		// OrderByDescending is a stable sort, so players with tied scores keep their order from
		// setup.
		players = players.OrderByDescending(player => player.Score).ToList();

		// With zero players none of these branches runs, and the podium keeps whatever it showed
		// before.
		if(players.Count == 1)
		{
			itemPlayers1to3[0].GetComponent<CanvasGroup>().alpha = 1.0f;

			// Places with no player fade to alpha 0.2 and show a blank name with score 0.
			itemPlayers1to3[1].GetComponent<CanvasGroup>().alpha = 0.2f;
			itemPlayers1to3[2].GetComponent<CanvasGroup>().alpha = 0.2f;

			itemPlayers1to3[0].transform.Find("txt_name").GetComponent<Text>().text = players[0].Name;
			itemPlayers1to3[0].transform.Find("place1_small").Find("txt_score").GetComponent<Text>().text = "" + players[0].Score;

			itemPlayers1to3[1].transform.Find("txt_name").GetComponent<Text>().text = string.Empty;
			itemPlayers1to3[1].transform.Find("place2_small").Find("txt_score").GetComponent<Text>().text = "0";

			itemPlayers1to3[2].transform.Find("txt_name").GetComponent<Text>().text = string.Empty;
			itemPlayers1to3[2].transform.Find("place3_small").Find("txt_score").GetComponent<Text>().text = "0";
		}

		if(players.Count == 2)
		{
			itemPlayers1to3[0].GetComponent<CanvasGroup>().alpha = 1.0f;
			itemPlayers1to3[1].GetComponent<CanvasGroup>().alpha = 1.0f;

			itemPlayers1to3[2].GetComponent<CanvasGroup>().alpha = 0.3f;

			itemPlayers1to3[0].transform.Find("txt_name").GetComponent<Text>().text = players[0].Name;
			itemPlayers1to3[0].transform.Find("place1_small").Find("txt_score").GetComponent<Text>().text = "" + players[0].Score;

			itemPlayers1to3[1].transform.Find("txt_name").GetComponent<Text>().text = players[1].Name;
			itemPlayers1to3[1].transform.Find("place2_small").Find("txt_score").GetComponent<Text>().text = "" + players[1].Score;

			itemPlayers1to3[2].transform.Find("txt_name").GetComponent<Text>().text = string.Empty;
			itemPlayers1to3[2].transform.Find("place3_small").Find("txt_score").GetComponent<Text>().text = "0";
		}

		if(players.Count == 3)
		{
			itemPlayers1to3[0].GetComponent<CanvasGroup>().alpha = 1.0f;
			itemPlayers1to3[1].GetComponent<CanvasGroup>().alpha = 1.0f;
			itemPlayers1to3[2].GetComponent<CanvasGroup>().alpha = 1.0f;

			itemPlayers1to3[0].transform.Find("txt_name").GetComponent<Text>().text = players[0].Name;
			itemPlayers1to3[0].transform.Find("place1_small").Find("txt_score").GetComponent<Text>().text = "" + players[0].Score;

			itemPlayers1to3[1].transform.Find("txt_name").GetComponent<Text>().text = players[1].Name;
			itemPlayers1to3[1].transform.Find("place2_small").Find("txt_score").GetComponent<Text>().text = "" + players[1].Score;

			itemPlayers1to3[2].transform.Find("txt_name").GetComponent<Text>().text = players[2].Name;
			itemPlayers1to3[2].transform.Find("place3_small").Find("txt_score").GetComponent<Text>().text = "" + players[2].Score;
		}

		// From four players on, the podium is full and every remaining player gets a row.
		if(players.Count >= 4)
		{
			itemPlayers1to3[0].GetComponent<CanvasGroup>().alpha = 1.0f;
			itemPlayers1to3[1].GetComponent<CanvasGroup>().alpha = 1.0f;
			itemPlayers1to3[2].GetComponent<CanvasGroup>().alpha = 1.0f;

			itemPlayers1to3[0].transform.Find("txt_name").GetComponent<Text>().text = players[0].Name;
			itemPlayers1to3[0].transform.Find("place1_small").Find("txt_score").GetComponent<Text>().text = "" + players[0].Score;

			itemPlayers1to3[1].transform.Find("txt_name").GetComponent<Text>().text = players[1].Name;
			itemPlayers1to3[1].transform.Find("place2_small").Find("txt_score").GetComponent<Text>().text = "" + players[1].Score;

			itemPlayers1to3[2].transform.Find("txt_name").GetComponent<Text>().text = players[2].Name;
			itemPlayers1to3[2].transform.Find("place3_small").Find("txt_score").GetComponent<Text>().text = "" + players[2].Score;


            for (int i = 3; i < players.Count; i++)
            {

                var newItem = Instantiate(itemPlayerPlaceHolder);
                // Rows are numbered from 1, so index 3 becomes place 4.
                newItem.name = "Place" + (i + 1);
                newItem.transform.Find("img_place").Find("txt_place").GetComponent<Text>().text = "" + (i + 1);
                newItem.transform.Find("img_points").Find("txt_points").GetComponent<Text>().text = "" + players[i].Score;

                newItem.transform.Find("txt_name").GetComponent<Text>().text = "" + players[i].Name;

                // Passing false keeps the template's local layout instead of its world position.
                newItem.transform.SetParent(content.transform, false);
                newItem.SetActive(true);
            }
			content.GetComponent<RectTransform>().offsetMax = new Vector2(content.GetComponent<RectTransform>().offsetMax.x, 0);
			// The bottom offset drops 130 for each row beyond the top three, starting from 445;
			// for example, 5 players give -2*130+445 = 185, and 10 players give -7*130+445 = -465.
			content.GetComponent<RectTransform>().offsetMin = new Vector2(content.GetComponent<RectTransform>().offsetMin.x, (-(players.Count - 3)*130) + 445);
		}



	}
}

/// <summary>
/// A mutable name and score pair; a new Player has a null name and a score of 0.
/// </summary>
public class Player
{
	private string name;
	private int score;

	public Player()
	{
	}

	public string Name
	{
		get { return name; }
		set { name = value; }
	}

	public int Score
	{
		get { return score; }
		set { score = value; }
	}


}
