/*
 * Shows the player's goal count against the bonus thresholds. Start reads the goal stat, puts a
 * threshold on each bonus label, counts reached thresholds into nbBonusUp and works out a bar
 * target. Update then animates the shader's _Progress value toward that target, showing bonuses as
 * it passes them.
 */
using UnityEngine;

public class ArcadeMenuManager : MonoBehaviour {

    public Bonus[] bonus;
	private int goalNb;
	/// <summary>
	/// One threshold per bonus. The bonus array must not be longer than this, or the label loop in
	/// Start overruns it.
	/// </summary>
	private int[] steps = { 30, 80, 150, 250};
	private float mprogress;
	private float target_val;
	public GameObject progressBar;
	public UILabel score;
	public static int nbBonusUp = 0;

	void Start () {

		MyAnalytics.sendScene ("ArcadeMenu");
		goalNb = (int)Stats.getStatValue(Stats.BUTS);
		score.text = goalNb.ToString();
		int idx = 0;
		// The counter is static, so it is reset here before it is recounted.
		nbBonusUp = 0;
        foreach (Bonus b in bonus)
        {
			b.value.text = steps[idx].ToString();
			idx++;
        }
		for (int i = 0; i < steps.Length; i++) {
			if (steps[i] <= goalNb) {
				nbBonusUp++;
				print(nbBonusUp + " bonus a charger");
			}
		}
		// Each reached step adds 0.33, and the next step adds a partial share. For 100 goals, the
		// steps at 30 and 80 give 0.33, plus (100-80)/(150-80)*0.33 ≈ 0.094. That makes a target
		// of about 0.474.
		float value = -0.33f;
		idx = 0;
		while (idx < steps.Length && goalNb >= steps[idx]) {
			value += 0.33f;
			idx ++;		
		}
		if (idx > 0 && idx < steps.Length )
			value += (float)(goalNb - steps[idx - 1]) / (steps[idx] - steps[idx - 1]) * 0.33f;
		// Below 30 goals the value stays negative, so target_val stays 0 and the bar never moves.
		if (value >= 0)
			target_val = value + 0.05f;

	}

	void Update () {
		if (mprogress < target_val)
		{
			mprogress = progressBar.renderer.material.GetFloat("_Progress");
			float new_val = mprogress + (Time.deltaTime * 0.3f);
			if (mprogress > 0 && mprogress <= target_val - 0.04)
			{
				// A bar value of 0.5 gives end 1, which shows bonuses 0 and 1.
				int end = (int)(new_val * 3);
				for (int i =0;i <= end && i < bonus.Length;i++)
				{
					bonus[i].Show();
				}
			}
			progressBar.renderer.material.SetFloat("_Progress", new_val);
		}
	}

}
