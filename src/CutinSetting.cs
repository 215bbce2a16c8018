/*
 * Shows a cut-in effect in front of the main camera while the rest of the scene is paused. Init
 * disables every enabled Animation in the scene and places the object just beyond the camera's
 * near plane, parented to the camera. When mans is 1, it shows only the cut_in_01 child, textured
 * with the main character's body asset, and destroys itself after two seconds. OnDestroy
 * re-enables the animations this object paused, so the pause ends when the object is gone.
 */
using UnityEngine;
using System.Collections.Generic;

public class CutinSetting : MonoBehaviour
{
	
	ABFMainController	_pMainControler;
    /// <summary>
    /// Only the animations this object switched off are stored, so ones that were already disabled
    /// before Init stay off when OnDestroy restores the rest.
    /// </summary>
    private List<Animation> _vPauseAnimetions = new List<Animation>();

	public void Init(int mans)
	{
        GameObject objMainController = GameObject.FindGameObjectWithTag("main_control");
		GameObject objCamera = GameObject.FindGameObjectWithTag("MainCamera");
		
		if(objMainController == null || objCamera == null)
		{
			// Returning here happens before any animation is paused, so OnDestroy has nothing to
			// restore.
			Object.DestroyObject(gameObject);
			return;
		}
        //全部動画を一時停止する
        Animation[] vItems = Object.FindObjectsOfType(typeof(Animation)) as Animation[];
        foreach (Animation anime in vItems)
        {
            if (null != anime && anime.enabled)
            {
                anime.enabled = false;
                _vPauseAnimetions.Add(anime);
            }
        }

        ABFMainController	cmpMainController = (ABFMainController)objMainController.GetComponent(typeof(ABFMainController));
		
		Vector3	offset_pos = new Vector3(0.0f, -1.8f, 0.0f);
		// Puts the object 1.8 units below the camera and just past its near clipping plane so it
		// is not clipped; with a near plane of 0.3 it sits 0.35 units ahead.
		gameObject.transform.position = objCamera.transform.position + offset_pos + objCamera.transform.forward * (objCamera.camera.nearClipPlane + 0.05f);
		
		// Parenting after positioning keeps this world offset while the effect follows the camera.
		gameObject.transform.parent = objCamera.transform;
		
		if(mans == 1)
		{
			Texture _tex = cmpMainController.AssetModelObj.GetAsset(cmpMainController.MainPC.GetComponent<CharacterAttribute>()._sBody) as Texture;
			
			GameObject	cut_in_01 = transform.FindChild("cut_in_01").gameObject;
			
			transform.FindChild("cut_in_02").gameObject.SetActive(false);
			transform.FindChild("cut_in_03").gameObject.SetActive(false);
			
			MeshRenderer	main_mesh = cut_in_01.transform.FindChild("center").FindChild("char").GetComponent<MeshRenderer>();
			
			main_mesh.material.mainTexture = _tex;
			
			// When this timer fires, OnDestroy resumes the paused animations.
			Destroy(gameObject, 2.0f);
		}
	}

    void OnDestroy()
    {
        foreach (Animation anime in _vPauseAnimetions)
        {
            if (anime)
            {
                anime.enabled = true;
            }
        }
        _vPauseAnimetions.Clear();
        MRelease.ClearAllObjectPoint(this);
    }
}
