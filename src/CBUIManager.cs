/*
 * Starts Chartboost on wake and shows an interstitial once more than one Yakeraan planet is
 * available, and passes Escape releases to Chartboost each frame.
 */
using UnityEngine;

public class CBUIManager : MonoBehaviour {

    public void Update()
    {
        if( Input.GetKeyUp(KeyCode.Escape) )
        {
            // Some platforms have a back button on the phone, and Chartboost is able to make use of this
            // to dismiss ads if necessary.
            if( Chartboost.CBBinding.onBackPressed() )
                return;
        }
    }

    // Use this for initialization
    void Awake () {
		// Initialisation comes before showInterstitial, which depends on it.
		Chartboost.CBBinding.init();
		
		// Show an interstitial (you should cache the interstitial long before you intend to show it so that it's readily available)
		if(Manager_Playerprefs.Instance.GetAvailablePlanetsIn(Manager_Playerprefs.PlanetoidSystems.Yakeraan) > 1) {
			Chartboost.CBBinding.showInterstitial(null);			
		}
	}
}
