/*
 * Holds a breakable box's drop entries and turns them into flying reward cards. Init(GameObject)
 * sets an explicit move target; Init() marks random-mob use and targets the HUD reward object.
 * Entries are queued with AddDropInfo. OnDead reports each entry's index to the main controller,
 * spawns the box_card_rander effect and sets bBreak. Update then pops one card from the front of
 * the queue every 0.16 s, placing it on the effect's next numbered care slot. In random-mob mode,
 * Update destroys the object on any frame where it is not both broken and still holding entries.
 */
using UnityEngine;
using System.Collections;

public class DropBox : MonoBehaviour {

	/// <summary>
	/// Holds ABFMainController.DropBoxInfo entries; _PopCard always consumes index 0, so cards
	/// appear in the order they were added.
	/// </summary>
	private ArrayList arrayDropInfo = new ArrayList();
	private bool bBreak = false;
	private GameObject _MoveTarget = null;
	/// <summary>
	/// Suffix for the effect's card slots, building the names care01, care02 and so on.
	/// </summary>
	private int iCounter = 1;
	/// <summary>
	/// Starts at zero, so the first card pops on the first Update after breaking.
	/// </summary>
	private float m_fPopCardTimer = 0.0f;
	
	private ABFMainController cmpMainController;
	private GameObject	m_pSFX;
    private bool bRandomMobUsage = false;

	void Update(){
		if(bBreak == true && arrayDropInfo.Count > 0){
			m_fPopCardTimer -= Time.deltaTime;
			if(arrayDropInfo.Count > 0 && m_fPopCardTimer <= 0.0f){
				_PopCard();
				// Spaces the cards out; three entries pop at roughly 0, 0.16 and 0.32 s after the
				// break.
				m_fPopCardTimer = 0.16f;
			}
		}
        else if(bRandomMobUsage == true)
        {
            Destroy(gameObject);
        }
	}
	
	//チェスト自分で打てるように
	public void Init(GameObject moveTarget){
		SObjAnimation cmpSObj =	GetComponent<SObjAnimation>();
		cmpSObj.fDeadTime = 2.0f;
		_MoveTarget = moveTarget;
		GameObject objMainController = GameObject.FindGameObjectWithTag("main_control");
		if(objMainController){
			cmpMainController = (ABFMainController)objMainController.GetComponent(typeof(ABFMainController));
		}else{
			cmpMainController = null;
		}
	}
    //ランダム物の入れ
    public void Init()
    {
        bRandomMobUsage = true;
        GameObject objMainController = GameObject.FindGameObjectWithTag("main_control");
		if(objMainController){
			cmpMainController = (ABFMainController)objMainController.GetComponent(typeof(ABFMainController));
		}else{
			cmpMainController = null;
		}
		// The target is set only when the HUD reward object exists; otherwise popped cards get no
		// move target or finish callback.
		if(cmpMainController != null && cmpMainController.HUDPlayerReward != null){
			_MoveTarget = cmpMainController.HUDPlayerReward.gameObject;
		}
    }

	public void AddDropInfo(ABFMainController.DropBoxInfo info){
		arrayDropInfo.Add (info);
	}
	public ArrayList GetDropInfo(){
		return arrayDropInfo;
	}


	/// <summary>
	/// Does nothing unless a main controller was found in Init; in that case bBreak stays false and
	/// no cards ever pop. Each non-null entry's index is reported through AddRandomDropIndex or
	/// AddChestDrop, depending on which Init was used.
	/// </summary>
	public void OnDead(){
		if(null != cmpMainController){
			foreach(ABFMainController.DropBoxInfo info in arrayDropInfo){
				if(info != null){
				
                    if (bRandomMobUsage == true)
                    {
                        cmpMainController.AddRandomDropIndex(info._iIndex);
                    }
                    else
                    {
                        cmpMainController.AddChestDrop(info._iIndex);
                    }
				}
			}
			m_pSFX = Instantiate(cmpMainController.AssetModelObj.GetAsset("box_card_rander")) as GameObject;
			m_pSFX.transform.position = transform.position;
			bBreak = true;
		}
	}

    void OnDestroy()
    {
        _MoveTarget = null;
        MRelease.ClearAllObjectPoint(this);
    }

	private void _PopCard(){
		// Whenever this check passes, the front entry is removed at the end, even if the slot is
		// missing or no card is spawned. Each call therefore consumes exactly one entry.
		if(arrayDropInfo.Count >0 && null != cmpMainController && null != m_pSFX){
			Transform riggerTrans = m_pSFX.transform.FindChild("care_fly");
			if(null != riggerTrans){
				Transform cardTrans = riggerTrans.FindChild("care0" + iCounter);
				if(null != cardTrans){
					ABFMainController.DropBoxInfo info = (ABFMainController.DropBoxInfo)arrayDropInfo[0];
                    if (info._pCardInfo != null)
                    {
                        GameObject objCard = null;
                        // Quality 0 to 3 selects the white, green, blue or purple card prefab; any
                        // other value leaves objCard null and nothing is spawned.
                        if (info._pCardInfo.Quality == 0)
                        {
                            objCard = Instantiate(cmpMainController.AssetModelObj.GetAsset("box_card_white")) as GameObject;
                        }
                        else if (info._pCardInfo.Quality == 1)
                        {
                            objCard = Instantiate(cmpMainController.AssetModelObj.GetAsset("box_card_green")) as GameObject;
                        }
                        else if (info._pCardInfo.Quality == 2)
                        {
                            objCard = Instantiate(cmpMainController.AssetModelObj.GetAsset("box_card_blue")) as GameObject;
                        }
                        else if (info._pCardInfo.Quality == 3)
                        {
                            objCard = Instantiate(cmpMainController.AssetModelObj.GetAsset("box_card_purple")) as GameObject;
                        }
                        if (null != objCard)
                        {
                            // Parenting to the slot with a zero local position starts the card
                            // exactly on the slot, which is animated by the effect.
                            objCard.transform.parent = cardTrans.transform;
                            objCard.transform.localPosition = Vector3.zero;
                            GameSoundManager.Instance.PlaySE("Sound/UI/UI_getcard");
                            // A RewardGain already on the prefab is reused; otherwise one is added
                            // so every spawned card gets its quality, stars and cameras.
                            RewardGain cmpRGain = objCard.gameObject.GetComponent<RewardGain>();
                            if(null == cmpRGain){
                                    cmpRGain = objCard.gameObject.AddComponent<RewardGain>();
                                }
                                cmpRGain.quality = info._pCardInfo.Quality;
                                cmpRGain.stars = info._pCardInfo.Rank;
                                if(cmpMainController){
                                    cmpRGain.uiHUDCamera = cmpMainController.UIHUDCamera;
                                    cmpRGain.maiCamera = cmpMainController.MainCamera;
                                }
                            HUDPlayerRewards cmpHUDGoldNum = (null != _MoveTarget) ? _MoveTarget.GetComponent<HUDPlayerRewards>() : null;
                            if(null != cmpHUDGoldNum){
                                cmpRGain.moveTarget = cmpHUDGoldNum.TargetPosition;
                                cmpRGain.OnMoveFinishCallBack = cmpHUDGoldNum.AddNewReward;
                            }
                        }
                    }
					// Advances even when no card was spawned, so the next entry uses the next
					// slot.
					iCounter ++;
				}
			}
			arrayDropInfo.RemoveAt(0);
		}
	}
}
