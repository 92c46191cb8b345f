/*
 * Loads a Resources prefab, instantiates a copy, parents the copy under the given transform and
 * returns it.
 */
using UnityEngine;

namespace MyLibrary {

	/// <summary>
	/// 共通処理
	/// </summary>
	public class MyMethod {

		/// <summary>
		/// Resources のプレハブを親の下に生成して返す
		/// </summary>
		public static GameObject _ObjectInstanceStartRetrun( string Path, Transform Parent ) {

			GameObject goObject = Object.Instantiate( Resources.Load( Path ) ) as GameObject;
			goObject.transform.parent = Parent;
			return goObject;
		}
	}
}
