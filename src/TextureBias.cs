using UnityEngine;

public class TextureBias : MonoBehaviour {

	public Texture roadTexture;

	void Awake () {
		// A negative bias picks sharper mip levels. It is set on the texture asset, so every
		// material using it is affected.
		roadTexture.mipMapBias = -1.5f;	
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
