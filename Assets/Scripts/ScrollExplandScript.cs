/// <summary>
/// Animates this RectTransform's top offset (offsetMax.y) between MinHeight and a clamped maximum,
/// driven by ExplandState: 0 holds it collapsed, 1 grows it each frame, 2 holds it expanded, and 3
/// shrinks it while also scrolling ContentTm toward a focus position. ExplandIt starts the growth,
/// ShinkIt and ShinkWith start the shrink, and Update advances the animation and shows or hides
/// ExplandButton. The same GameObject must carry a ScrollRect, which ExplandIt enables and which is
/// disabled when a collapse finishes.
/// </summary>
[System.Serializable]
public class ScrollExplandScript
: UnityEngine.MonoBehaviour
{
	public int ExplandState;
	public float ExplandSpeed;
	public float MinHeight;
	public float MaxHeight;
	public UnityEngine.RectTransform ContentTm;
	public float FocusPos;
	public UnityEngine.RectTransform ExplandButton;
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		var RectTm = (UnityEngine.RectTransform) GetComponent(typeof(UnityEngine.RectTransform));
		var Scroll = (UnityEngine.UI.ScrollRect) GetComponent(typeof(UnityEngine.UI.ScrollRect));
		// maxH is the content height minus 250, capped at MaxHeight and never below MinHeight;
		// e.g. content 900, MaxHeight 500, MinHeight 100 gives min(650, 500) = 500, while content
		// 300 gives max(50, 100) = 100.
		var maxH = UnityEngine.Mathf.Max(UnityEngine.Mathf.Min((ContentTm.rect.height - 250), MaxHeight), MinHeight);
		{
			var state = ExplandState;
			if (state == 0)
			{
				var y0 = MinHeight;
				var vector012 = RectTm.offsetMax;
				vector012.y = y0;
				RectTm.offsetMax = vector012;
			}
			else if (state == 1)
			{
				// If the next step would reach or pass maxH, the step is not applied and the state
				// jumps to 2, which snaps the offset to maxH on the following frame.
				if ((RectTm.offsetMax.y + ExplandSpeed * UnityEngine.Time.deltaTime) >= maxH)
				{
					ExplandState = 2;
					ExplandButton.gameObject.SetActive(false);
				}
				else
				{
					var y3 = RectTm.offsetMax.y + ExplandSpeed * UnityEngine.Time.deltaTime;
					var vector013 = RectTm.offsetMax;
					vector013.y = y3;
					RectTm.offsetMax = vector013;
				}
				// Hides the button once the panel has grown 30 units past MinHeight, or at once
				// when the content is 250 or shorter.
				if (ContentTm.rect.height <= 250 || RectTm.offsetMax.y >= (MinHeight + 30))
				{
					ExplandButton.gameObject.SetActive(false);
				}
			}
			else if (state == 2)
			{
				var y4 = maxH;
				var vector014 = RectTm.offsetMax;
				vector014.y = y4;
				RectTm.offsetMax = vector014;
			}
			else if (state == 3)
			{
				// pos is the content anchor y that brings FocusPos into view; e.g. content height
				// 800 and FocusPos 200 give 605.
				var pos = (ContentTm.rect.height - FocusPos + 5);
				// When the shrink lands, scrolling is disabled and the content snapped to pos; the
				// button only comes back for content taller than 150.
				if ((RectTm.offsetMax.y - ExplandSpeed * UnityEngine.Time.deltaTime) <= MinHeight)
				{
					ExplandState = 0;
					Scroll.enabled = false;
					var y5 = pos;
					var vector015 = ContentTm.anchoredPosition;
					vector015.y = y5;
					ContentTm.anchoredPosition = vector015;
					if ((ContentTm.rect.height > 150))
					{
						ExplandButton.gameObject.SetActive(true);
					}
				}
				else
				{
					var y6 = RectTm.offsetMax.y - ExplandSpeed * UnityEngine.Time.deltaTime;
					var vector016 = RectTm.offsetMax;
					vector016.y = y6;
					RectTm.offsetMax = vector016;
				}
				if ((ContentTm.rect.height > 150))
				{
					if (RectTm.offsetMax.y <= (MinHeight + 30))
					{
						ExplandButton.gameObject.SetActive(true);
					}
				}
				// The content moves toward pos at 1.2 times ExplandSpeed and snaps once it is
				// within one step, so it settles exactly on pos.
				var speed = (ExplandSpeed * 1.2f) * UnityEngine.Time.deltaTime;
				if ((ContentTm.anchoredPosition.y - pos) > speed)
				{
					var y7 = ContentTm.anchoredPosition.y - speed;
					var vector017 = ContentTm.anchoredPosition;
					vector017.y = y7;
					ContentTm.anchoredPosition = vector017;
				}
				else if ((ContentTm.anchoredPosition.y - pos) < (-speed))
				{
					var y8 = ContentTm.anchoredPosition.y + speed;
					var vector018 = ContentTm.anchoredPosition;
					vector018.y = y8;
					ContentTm.anchoredPosition = vector018;
				}
				else
				{
					var y9 = pos;
					var vector019 = ContentTm.anchoredPosition;
					vector019.y = y9;
					ContentTm.anchoredPosition = vector019;
				}
			}
		}
	}

	public virtual void ExplandIt()
	{
		// Ignored while growing or already expanded; ShinkIt later sets the elasticity back to 1.
		if (ExplandState != 1 && ExplandState != 2)
		{
			ExplandState = 1;
			((UnityEngine.UI.ScrollRect) GetComponent(typeof(UnityEngine.UI.ScrollRect))).enabled = true;
			((UnityEngine.UI.ScrollRect) GetComponent(typeof(UnityEngine.UI.ScrollRect))).elasticity = 0.1f;
		}
	}

	public virtual void ShinkIt()
	{
		if (ExplandState != 3)
		{
			// Shrinking only starts for content taller than 260 and when the panel is not already
			// collapsed.
			if (ContentTm.rect.height > 260 && ExplandState != 0)
			{
				ExplandState = 3;
				((UnityEngine.UI.ScrollRect) GetComponent(typeof(UnityEngine.UI.ScrollRect))).elasticity = 1;
			}
		}
	}

	public virtual void ShinkWith(int Fid)
	{
		// Short content is forced straight to collapsed, so the ShinkIt call below then declines
		// to animate.
		if (ContentTm.rect.height < 260)
		{
			ExplandState = 0;
			ExplandButton.gameObject.SetActive(false);
		}
		ShinkIt();
		// The focus row maps to a content offset of 60 per row minus 100, e.g. Fid 5 gives 200;
		// Update reads it on each frame of state 3.
		FocusPos = ((Fid * 60) - 100);
	}
}
