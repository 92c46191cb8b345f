namespace MyDefine {

	/// <summary>
	/// キャラクターの種類
	/// </summary>
	public enum EnumCharaType {
		Type_A,
		Type_B,
		Type_C,
		Type_D,
		Type_E,
		Type_F,
		TopScene,
		Nolmal_1,
		Nolmal_2,
		Nolmal_3,
		Nolmal_4,
		Nolmal_5,
	}

	/// <summary>
	/// 表情
	/// </summary>
	public enum FaceType {
		Normal,
		ShyBeat,
		EyesClosed,
		Happy,
		Angry,
	}

	/// <summary>
	/// 髪
	/// </summary>
	public enum HairType {
		Normal,
		RightPull,
		LeftPull,
		Angry,
		Flutter,
		Eyecover,
	}
}
