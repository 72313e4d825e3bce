/*
 * Drives a UI graphic's material with shader parameters for a circular region centred on a target.
 * Start computes an aspect compression, takes the graphic's material and sets an initial centre.
 * Update then re-reads the target position and pushes centre, radius, shape and compression each
 * frame. With ExecuteInEditMode this also runs in the editor.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


[ExecuteInEditMode]
[RequireComponent( typeof( RectTransform ) )]
public class UIHelperController : MonoBehaviour {

	
			
	public Camera UICamera;										
	public CompressMode mode;
		
	MaskableGraphic mGraphic;									
	public Material mat;										
	public Vector4 Position;									

	[SerializeField]
	Vector4 Compress = new Vector4(1 , 1, 0f ,0f);



	public RectTransform root;									
	public RectTransform target;								
			
	public float Diametr = 0.25f ;								
	public float Shape = 0.25f;									



	void Start(){
		SetCompress ();				// Scale
		SetMaterial ();
		SetPosition ();				// Position
	}


	/// <summary>
	/// On a 1920x1080 screen, Width mode gives Compress (1, 1.777, 0, 0) and Height gives (1,
	/// 0.5625, 0, 0). A mode matching neither case keeps the serialized value.
	/// </summary>
	void SetCompress(){
		switch (mode)
		{
		case CompressMode.Width:
			Compress.x = 1 ;
			Compress.y = (float) Screen.width / (float) Screen.height ;
			break;

		case CompressMode.Height:
			Compress.x = 1 ;
			Compress.y = (float) Screen.height / (float) Screen.width ;
			break;
		}
	}

	[ContextMenu("SetMaterialForce")]
	public void SetMaterial(){

		mGraphic = GetComponent<MaskableGraphic>();													// Get your Graphic component. like Image/ RawImage

		if( mGraphic != null ){
			// Update pushes values only into this material, so nothing happens until it is found
			// here or mat is assigned in the inspector.
			mat = mGraphic.material;
		} else {
			Debug.LogError("Please attach component to a Graphical UI component");
		}
	}






	/// <summary>
	/// UICamera is only checked for presence, not used in the math. A target at x 960 on a
	/// 1920-wide screen gives 0.5. The result is a screen fraction only when the target's position
	/// is in pixels.
	/// </summary>
	void SetPosition(){
		if( UICamera && target  ){
			Position.x = target.position.x / Screen.width;
			Position.y = target.position.y / Screen.height;
		} 
	}


	

	



	void Update(){	
		// If the material is missing, the shader receives nothing and no error is raised after
		// SetMaterial's log.
		if( mat ){
			SetPosition ();

			mat.SetVector("_Center" , Position );                          
			mat.SetFloat("_Radius" , Diametr );                          
			mat.SetFloat("_Shape" , Shape );                             
			mat.SetVector("_Compress" ,Compress );    					
		}
	}


}
