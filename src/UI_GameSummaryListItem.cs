/*
 * Holds the three text fields of one summary row, which UI_GameSummary.AddPlayerListItem fills.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_GameSummaryListItem : MonoBehaviour
{
	public Text nickname;
	public Text kills;
	public Text rank;
}
