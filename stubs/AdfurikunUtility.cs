// Stand-in for the Adfurikun ad SDK, not the SDK: ad services are not rebuilt here. It records
// which banner indexes are shown.
using System.Collections.Generic;
using UnityEngine;

public class AdfurikunUtility : MonoBehaviour
{
	public static AdfurikunUtility instance;
	public readonly HashSet<int> shownBanners = new HashSet<int>( );

	void Awake( ) { instance = this; }

	public void showBannerAd( int index ) { shownBanners.Add( index ); }
	public void hideBannerAd( int index ) { shownBanners.Remove( index ); }
}
