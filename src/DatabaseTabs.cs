using UnityEngine;

/// <summary>
/// Page tabs of the candidate database, one per six candidates. Only the tabs of pages holding
/// candidates are shown, and the selected tab is drawn green, the others pink.
/// </summary>
public class DatabaseTabs : MonoBehaviour
{
	public CandidateDatabase database;

	public UIButton[] tabButtons;

	/// <summary>
	/// 1-based, like CandidateDatabase.FillButtons.
	/// </summary>
	public int currentTab = 1;

	public void HideEmptyTabs()
	{
		int pages = NumberOfPages();
		for (int i = 0; i < tabButtons.Length; i++)
		{
			NGUITools.SetActive(tabButtons[i].gameObject, i < pages);
		}
	}

	public void TabOne()
	{
		ShowTab(1);
	}

	public void TabTwo()
	{
		ShowTab(2);
	}

	public void TabThree()
	{
		ShowTab(3);
	}

	public void TabFour()
	{
		ShowTab(4);
	}

	public void TabFive()
	{
		ShowTab(5);
	}

	public void TabSix()
	{
		ShowTab(6);
	}

	public void TabSeven()
	{
		ShowTab(7);
	}

	public void TabEight()
	{
		ShowTab(8);
	}

	/// <summary>
	/// Opens the page holding the given list position, e.g. position 13 is on tab 3.
	/// </summary>
	public void GoToTab(int listPosition)
	{
		ShowTab(listPosition / 6 + 1);
	}

	private void ShowTab(int tab)
	{
		currentTab = Mathf.Clamp(tab, 1, NumberOfPages());
		database.FillButtons(currentTab);

		for (int i = 0; i < tabButtons.Length; i++)
		{
			if (i == currentTab - 1)
			{
				tabButtons[i].normalSprite = "button_green";
			}
			else
			{
				tabButtons[i].normalSprite = "button_pink";
			}
		}
	}

	/// <summary>
	/// Six candidates a page, at most the eight pages FillButtons knows: 12 candidates make 2
	/// pages and 13 make 3.
	/// </summary>
	private int NumberOfPages()
	{
		return Mathf.Clamp((Progression.databaseSize + 5) / 6, 1, 8);
	}
}
