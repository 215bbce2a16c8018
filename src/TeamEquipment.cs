/*
 * Builds a row of four card buttons under a parent. Show loads the prefab, places it and calls
 * Initialize, which creates each CardButton from its prefab and positions it using the matching
 * xShift column with the shared yShift and zShift. CardBtns returns them in creation order.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamEquipment : MonoBehaviour {

    public UILabel titleLabel;
    float yShift = -11.0f;
    /// <summary>
    /// The loop index picks the column from this array, so the loop count must not exceed its four
    /// entries; button 0 sits at x = -189 and button 3 at x = 187.
    /// </summary>
    float[] xShift = { -189.0f, -64.0f, 62.0f, 187.0f };
    float zShift = -1.0f;

    List<CardButton> _cardBtns;

    public List<CardButton> CardBtns
    {
        get { return _cardBtns; }
    }

    public static TeamEquipment Show(GameObject parent, Vector3 localPosition)
    {
        TeamEquipment instance = NGUITools.AddChild(parent, Resources.Load("UILocal/Prefabs/TeamEquipment") as GameObject).GetComponent<TeamEquipment>();
        instance.transform.localPosition = localPosition;
        instance.Initialize();
        return instance;
    }

	// Use this for initialization
	void Start () {
	
	}

    public void Initialize()
    {
        this.SetupUIWidget();
    }

    void SetupUIWidget()
    {
        _cardBtns = new List<CardButton>();

        for (int i = 0; i < 4; i++)
        {
            CardButton btn = NGUITools.AddChild(this.gameObject, Resources.Load("UILocal/Prefabs/CardButton") as GameObject).GetComponent<CardButton>();
            btn.transform.localPosition = new Vector3(xShift[i], yShift, zShift);
            this._cardBtns.Add(btn);
        }
    }

    void OnDestroy()
    {
        MRelease.ClearAllObjectPoint(this);
    }
}
