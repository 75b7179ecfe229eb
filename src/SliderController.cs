/*
 * Copies the UISlider's value, cached in Start, into the static Cover.volume_SE on each
 * OnValueChange call.
 */
using UnityEngine;

public class SliderController : MonoBehaviour {


	UISlider mSlider;
	// Use this for initialization
	void Start () {
		mSlider = gameObject.GetComponent<UISlider>();
	}

	public void OnValueChange() {
		Cover.volume_SE = mSlider.value;
	}

}
