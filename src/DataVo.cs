/*
 * Holds two voice-over arrays, one per level, where each entry pairs a name with a title clip and
 * a description clip. Loaders replace an array wholesale by reallocating it and then filling every
 * slot.
 */
using UnityEngine;

[System.Serializable] public class ThrdGrade{
	public string Name;
	public AudioClip TitleName_ThrdGrade;
	public AudioClip Desc_ThrdGrade;
}

[System.Serializable] public class PreeSchl{
	public string Name;
	public AudioClip TitleName_PreeSchl;
	public AudioClip Desc_PreeSchl;
}

public class DataVo : MonoBehaviour {
	[SerializeField] private ThrdGrade[] _ThrdGrade;
	[SerializeField] private PreeSchl[] _PreeSchl;
	public ThrdGrade[] thrdGrade{
		get{return _ThrdGrade;}
		set{_ThrdGrade = value;}
	}
	public PreeSchl[] preeSchl{
		get{return _PreeSchl;}
		set{_PreeSchl = value;}
	}

	/// <summary>
	/// The new array holds only null slots, so the caller must create an entry object for each
	/// index before setting fields on it.
	/// </summary>
	public void InsertData_ThrdGrade(int LengthData){
		_ThrdGrade = new ThrdGrade[LengthData];
	}

	public void InsertData_PreeSchl(int LengthData){
		_PreeSchl = new PreeSchl[LengthData];
	}
}
