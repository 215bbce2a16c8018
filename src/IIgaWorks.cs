/*
 * Offer wall contract: device id, user age, gender and id setters, opening, and a close callback.
 */
using UnityEngine;

public interface IIgaworks
{
	string popcornDeviceId ();
	void setAge (int age);
	void setGender (int gender);
	void setUserId (string userId);
	void openOfferWall ();

	void setSensorLandscapeEnable(bool isEnable);

	void setEventListener(System.Action onClosedOfferWallPage);
}
