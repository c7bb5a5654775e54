using UnityEngine;
using UnityEngine.UI;

public class QuickTranslator : MonoBehaviour {

	void Start () {
			
	}
	
	void Update () {
		
	}
}
