/*
 * Shows one notification row that fades out. Each frame the alpha is the remaining time over the
 * total, so 3 of 6 seconds left gives 0.5. Once time runs out, the row detaches from its parent
 * and deactivates, which frees its slot in the owning pool.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_FastNotif : MonoBehaviour
{
	public Text leftText;

	public Text rightText;

	[HideInInspector]
	public CanvasGroup cnvsGroup;

	public float leftDuration;

	public float secsDuration = 5f;

	private void Update()
	{
		// Alpha is taken before the subtraction, so the first frame shows full opacity.
		float alpha = this.leftDuration / this.secsDuration;
		this.leftDuration -= Time.deltaTime;
		if (this.leftDuration <= 0f)
		{
			this.cnvsGroup.alpha = 0f;
			base.gameObject.transform.SetParent(null);
			base.gameObject.SetActive(false);
		}
		this.cnvsGroup.alpha = alpha;
	}
}
