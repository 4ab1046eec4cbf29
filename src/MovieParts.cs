/*
 * Wraps a MobileMovieTexture and its display plane. The path property forwards the file path to
 * the texture component, MoviePlay starts playback and shows the plane, and MovieComplete stops
 * playback and raises onCompleteMovieEnd.
 */
using UnityEngine;

public class MovieParts : MonoBehaviour {
	
	public GameObject movietexture_obj;
	public GameObject movieplane_obj;
	
	public MobileMovieTexture movietexture_cs;
	public MoviePlane movieplane_cs;
	
	public event onCompleteDelegate onCompleteMovieEnd;
	
	private string _path;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void Initialize(){
		
		Debug.Log(" MOVIE Initialize " );
		movietexture_cs.Initialize();
		// Zero scale hides this object, and nothing in this class restores it.
		this.gameObject.transform.localScale = new Vector3(0, 0, 0);
		
	}
	
	public void Reset(){
		
		movieplane_obj.SetActive(false);
			
	}
	
	public string path
	{
		get{
			return _path;
		}	
		// Must be set before MoviePlay so the new path is in place when Play runs.
		set{
			_path = value;
			Debug.Log(" MOVIE SetPath======================================= = " + _path );
			movietexture_cs.m_path = _path;
		}
	}
	
	public void MoviePlay(){
		
		print("MOVIE TEST");
		// Subscribed on each play and removed in MovieComplete, so repeated plays do not stack
		// handlers.
		movietexture_cs.onFinished += MovieComplete;
		movietexture_cs.Play();
		movieplane_obj.SetActive(true);
	}
	
	public void MovieComplete(MobileMovieTexture sender) {
		
		movietexture_cs.onFinished -= MovieComplete;
		
		print("MOVIE END");
		
		movietexture_cs.Stop();
		
		if (onCompleteMovieEnd != null){
			onCompleteMovieEnd();
		}
		
	}
	
	public delegate void onCompleteDelegate();
}
