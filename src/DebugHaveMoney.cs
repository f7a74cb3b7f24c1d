/*
 * Every frame, writes the user's current money to the attached label, formatted by JpDigit,
 * followed by a yen suffix.
 */
using UnityEngine;

public class DebugHaveMoney : MonoBehaviour {
    UILabel selfUIL;

	void Awake () {
        selfUIL = this.GetComponent<UILabel>();
	}

	void Update () {
        selfUIL.text = AppDataManager.IS.User.HaveMoney.ToString().JpDigit(true) + "円";
	}
}
