using UnityEngine;

/// <summary>
/// A list shown a page at a time: the page's items are made from one set of itemsPerPage objects,
/// laid out once, and filled by the caller's makeItem with the page's data (the items past the
/// end are hidden), once the caller has the panel: when it sets the data or the page, or else on
/// the first frame.
/// A tap on an item's button, whose message goes to callbackAdapter on this panel, is handed to
/// btnClicked; each page set, by the caller or the arrows, to pageChanged.
/// </summary>
public class TouchScrollPanel : MonoBehaviour
{
	public delegate void LayoutPage(GameObject[] items);
	public delegate void MakeItem(GameObject item, object data, string callbackAdapter);
	public delegate void BtnClicked(GameObject button);
	public delegate void PageChanged(TouchScrollPanel panel);

	public class Properties
	{
		public GameObject itemPrefab;
		public float pageDistance;
		public object[] Data;
		public LayoutPage layoutCallback;
		public MakeItem makeItemCallback;
		public int itemsPerPage;
		public BtnClicked btnClickedCallback;
		public PageChanged scrollPageChanged;
		public GameObject pageIdxLabelPrefab;
		public Vector3 pageIdxPosition;
	}

	Properties props;
	GameObject[] items;
	UILabel pageIdxLabel;
	object[] data = new object[0];
	int page;
	bool filled;

	public static TouchScrollPanel CreatePanel(GameObject parent, GameObject prefab, Properties props) {
		TouchScrollPanel panel = NGUITools.AddChild(parent, prefab).GetComponent<TouchScrollPanel>();
		panel.props = props;
		panel.items = new GameObject[props.itemsPerPage];
		for (int i = 0; i < props.itemsPerPage; ++i) {
			panel.items[i] = NGUITools.AddChild(panel.gameObject, props.itemPrefab);
			panel.items[i].name = "Item" + i;
		}
		if (props.pageIdxLabelPrefab != null) {
			panel.pageIdxLabel = NGUITools.AddChild(panel.gameObject, props.pageIdxLabelPrefab).GetComponent<UILabel>();
			panel.pageIdxLabel.transform.localPosition = props.pageIdxPosition;
		}
		if (props.layoutCallback != null) props.layoutCallback(panel.items);
		panel.data = props.Data ?? new object[0];
		return panel;
	}

	public object[] Data {
		get { return data; }
		set {
			data = value ?? new object[0];
			page = Mathf.Max(0, System.Math.Min(page, PageCount - 1));
			Fill();
		}
	}

	public int ItemsPerPage {
		get { return props.itemsPerPage; }
	}

	public int PageCount {
		get { return Mathf.Max(1, (data.Length + props.itemsPerPage - 1) / props.itemsPerPage); }
	}

	public int Page {
		get { return page; }
		set {
			page = Mathf.Max(0, System.Math.Min(value, PageCount - 1));
			Fill();
			if (props.scrollPageChanged != null) props.scrollPageChanged(this);
		}
	}

	public void PrevPage() {
		Page = page - 1;
	}

	public void NextPage() {
		Page = page + 1;
	}

	/// <summary>The items already sit under the panel and move with it: there is nothing to pull out.</summary>
	public void ExtractItems() {
	}

	void Start() {
		if (!filled) Fill();
	}

	void Fill() {
		filled = true;
		for (int i = 0; i < items.Length; ++i) {
			int index = page * props.itemsPerPage + i;
			items[i].SetActive(index < data.Length);
			if (index < data.Length) props.makeItemCallback(items[i], data[index], "OnItemClicked");
		}
		if (pageIdxLabel != null) pageIdxLabel.text = (page + 1) + "/" + PageCount;
	}

	void OnItemClicked(GameObject button) {
		if (props.btnClickedCallback != null) props.btnClickedCallback(button);
	}
}
