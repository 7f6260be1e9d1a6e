// Stands in for EZ GUI's UIScrollList: its children are the items, laid out in a row and scrolled.
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	class Item : IUIListObject
	{
		Transform t;
		public Item(Transform t) { this.t = t; }
		public string name { get { return t.name; } }
		public GameObject gameObject { get { return t.gameObject; } }
		public Transform transform { get { return t; } }
	}

	static readonly string[] eases = { "easeOutBack", "easeOutElastic", "easeOutBounce" };
	public float itemSpacing = 200f;
	public Vector2 viewableArea;
	float scrollPosition;
	int selectedIndex;
	float scrollFrom, scrollTo, scrollTime, elapsed;
	string ease;
	bool scrolling;

	public int Count
	{
		get { return transform.childCount; }
	}

	public IUIListObject GetItem(int index)
	{
		return new Item(transform.GetChild(index));
	}

	public void SetSelectedItem(int index)
	{
		selectedIndex = index;
	}

	// scrollPosition runs from 0 (first item centred) to 1 (last item centred).
	public void ScrollToItem(int index, float scrollTime, EZAnimation.EASING_TYPE easing)
	{
		int n = Count;
		scrollFrom = scrollPosition;
		scrollTo = n > 1 ? index / (float)(n - 1) : 0f;
		this.scrollTime = scrollTime;
		ease = eases[(int)easing];
		elapsed = 0;
		scrolling = true;
	}

	// Items sit in a row itemSpacing apart, the scrolled-to one at the list's origin.
	public void RepositionItems()
	{
		int n = transform.childCount;
		for (int i = 0; i < n; i++)
		{
			Transform t = transform.GetChild(i);
			Vector3 p = t.localPosition;
			t.localPosition = new Vector3((i - scrollPosition * (n - 1)) * itemSpacing, p.y, p.z);
		}
	}

	void Start()
	{
		RepositionItems();
	}

	void Update()
	{
		if (!scrolling)
			return;
		elapsed += Time.deltaTime;
		float p = scrollTime > 0 ? Mathf.Clamp01(elapsed / scrollTime) : 1f;
		scrolling = p < 1f;
		scrollPosition = scrolling ? scrollFrom + (scrollTo - scrollFrom) * iTween.Ease(ease, p) : scrollTo;
		RepositionItems();
	}
}
