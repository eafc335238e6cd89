/*
 * Reads shot statistics from Stats once in Start, fills the ItemStat labels with counts and
 * percentages of goals, and sets a target angle that Update then animates through the progress
 * material's "_Progress" value. addStat builds extra rows under MenuParent.
 */
using UnityEngine;

public class StatsDisplay : MonoBehaviour {
	public GameObject menuItem;
	public GameObject MenuParent;
	public ItemStat but;
	public ItemStat miss;
	public ItemStat poteau;
	public ItemStat transversale;
	public ItemStat lucarne;
	public ItemStat ratio;
	private float progressTarget;
	private float p = 0f;
	public GameObject progress;
	/// <summary>
	/// Truncates toward zero, so 2 of 3 gives "66 %"; a zero total returns "0 %" instead of
	/// dividing by zero.
	/// </summary>
	private string percent(float val, int total)
	{
		if (total == 0)
		{
			return "0 %";	
		}
		return ((int)((val / total) * 100)).ToString() + " %";
	}
	void Start () {
		MyAnalytics.sendScene("Stats");
		int buts = (int)Stats.getStatValue(Stats.BUTS);
		poteau.value.text = percent(Stats.getStatValue(Stats.POTEAU), buts);
		ratio.value.text = percent(buts, (int)Stats.getStatValue(Stats.TOTAL));
		lucarne.value.text = percent(Stats.getStatValue(Stats.LUCARNES), buts);
		transversale.value.text = percent(Stats.getStatValue(Stats.TRANSVERSALE), buts);
		but.value.text = buts.ToString();
		miss.value.text = ((int)(Stats.getStatValue(Stats.TOTAL) - Stats.getStatValue(Stats.BUTS))).ToString();
		// The goal share as degrees of a full circle: 3 goals from 12 shots gives 0.25 × 360 = 90.
		progressTarget = (Stats.getStatValue(Stats.TOTAL) == 0) ? (0f) : ((buts / Stats.getStatValue(Stats.TOTAL)) * 360f);
		progress.renderer.material.SetFloat("_Progress", 0f);
	}

	void addStat(string display, string value, int i)
	{
		float spacing = 0.08f;
		// Row i sits i × 0.08 units below the parent's position.
		GameObject item = (GameObject)Instantiate(menuItem, MenuParent.transform.position + (Vector3.up * -i * spacing), transform.rotation);
		item.transform.parent = MenuParent.transform;
		item.GetComponentInChildren<UIDragObject>().target = MenuParent.transform;

		ItemStat itemStat = item.GetComponent<ItemStat>();
		itemStat.title.text = display;
		itemStat.value.text = value;	
	}

	void addStat(Stats.Stat stat, int i)
	{
		if (stat == null) return;
		addStat(stat.displayName, stat.value.ToString(), i);
	}

	void Update () {
		// Climbs by 100 per second until reaching the target, so 90 takes about 0.9 seconds.
		if (p >= progressTarget) return;
		p += Time.deltaTime * 100f;
		progress.renderer.material.SetFloat("_Progress", p);
	}
}
