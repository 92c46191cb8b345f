using UnityEngine;

/// <summary>
/// キャラクター基底クラス
/// </summary>
public class CharaDeclaration : MonoBehaviour {

	/// <summary>
	/// 残っている立ち絵を消す
	/// </summary>
	public void ResetObjectView( ) {

		foreach( Transform child in transform ) {
			GameObject.Destroy( child.gameObject );
		}
	}
}
