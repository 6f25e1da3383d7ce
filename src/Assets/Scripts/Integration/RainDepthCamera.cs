/*
 * Adds rain to a camera: shader passes draw the rain, and splash particles are emitted where the
 * depth data shows a surface. Start disables the component when the platform lacks image effects,
 * render textures, both RFloat and Depth formats, or support for a found shader. Otherwise it
 * starts a coroutine that, every WaitSecondsTR seconds, asks OnPostRender to copy m_RTexture into
 * the CPU texture m_Texture. Update samples random pixels of that copy, turns their red channel
 * into depth, and emits coloured splashes at the matching world points. Material and shaders are
 * created on first use.
 */
using System.Collections;

using UnityEngine;



[ExecuteInEditMode]
public partial class RainDepthCamera : MonoBehaviour 
{
	
	public ParticleSystem m_Splash_PSystem;

	public ParticleSystem m_SmokePufs_PSystem;
	
	public float m_saturate = 1F;
	
	[Range(1.0F, 10.0F)]
	public float RandomSize = 1.0F;
	
	/// <summary>
	/// Number of random pixels sampled in each Update; each pixel can emit at most one splash.
	/// </summary>
	public int m_DensityParticles = 10;
	
	[Range(0.0F, 10.0F)]
	public float m_SparkResolution = 10.0F;
	
	[Range(0.0F, 1.0F)]
	public float m_SmokePufsRange = 0.75F;
	
	public int m_SmokePufDensity = 2;
	
	[Range(1.0F, 10.0F)]
	public float SmokeRandomSize = 1.0F;
	
	/// <summary>
	/// When false, ReadTexture only sets the active render texture and copies nothing, so Update
	/// keeps sampling old pixels.
	/// </summary>
	public bool ReadPixelsDelayed = true;
	
	/// <summary>
	/// Seconds between readback requests; the readback itself happens in the next OnPostRender.
	/// </summary>
	public float WaitSecondsTR = 1.0F; 
	
	public Texture2D m_Texture;
	
	/// <summary>
	/// Must be assigned before OnEnable, because its size sets the size of m_Texture.
	/// </summary>
	public RenderTexture m_RTexture;

	public bool m_DebugMode;
	
	public Transform m_FollowObject;
	
	public Color RandomColor1;
	
	public Color RandomColor2;

	public bool DebugRain = false;
	
	
	private bool _postrenderRead = false;
	
	/// <summary>
	/// Start switches this to Depth when RFloat render textures are not supported but Depth is.
	/// </summary>
	protected RenderTextureFormat m_RTFormat = RenderTextureFormat.RFloat;
	
	
	protected Material m_Material;


	public Material Material
	{
		get
		{
			// Created once; HideAndDontSave keeps it out of the hierarchy and out of saving, so
			// OnDestroy destroys it explicitly.
			if( m_Material == null) 
			{
				m_Material = new Material( ShaderRain );
				m_Material.hideFlags = HideFlags.HideAndDontSave; 
			}
			return m_Material;
		}
	}
	
	
	protected Shader m_Shader;
	
	public Shader ShaderRain
	{
		get
		{ 
			// Shader.Find returns null when the shader is not available; Start checks isSupported
			// only for a shader that was found.
			if ( m_Shader == null )
				m_Shader = Shader.Find ( "Hidden/SMK/DepthRain" ); 			
			return m_Shader; 
		}		
	}
	
	
	protected Camera m_Camera;

	
	protected Camera m_RWSCamera;
	
	protected Shader m_ShaderDepthNormal;

	
	public Shader ShaderDepthNormal
	{
		get
		{
			if ( m_ShaderDepthNormal == null )
				m_ShaderDepthNormal = Shader.Find("Hidden/SMK/ShaderRain");
			return m_ShaderDepthNormal;
		} 
	}
	
			// Start
	void Start () 
	{
		
		if ( !SystemInfo.supportsImageEffects ) 
		{
			Debug.LogWarning ("RainDepth: Image Effects are not supported on this platform.");
			enabled = false;
			return;
		}

		
		if ( SystemInfo.supportsRenderTextures  ) 
		{
			if ( !SystemInfo.SupportsRenderTextureFormat ( RenderTextureFormat.RFloat ) ) 
			{
				if ( !SystemInfo.SupportsRenderTextureFormat ( RenderTextureFormat.Depth ) ) 
				{
					Debug.LogWarning ("RainDepth: RFloat && Depth RenderTextures are not supported on this platform.");
					enabled = false;
					return;
				}
				else
					m_RTFormat = RenderTextureFormat.Depth;
			}

		}
		else 
		{
			Debug.LogWarning ("RainDepth: RenderTextures are not supported on this platform.");
			enabled = false;
			return;
		}
		
		if ( ShaderRain!=null )
			if ( !ShaderRain.isSupported ) 
			{
				Debug.LogWarning ("Unsupported shader (ShaderRain).");
				enabled = false;
				return;
			}
		
		if ( ShaderDepthNormal!=null ) 
			if ( !ShaderDepthNormal.isSupported ) 
			{
				Debug.LogWarning ("Unsupported shader (DepthNormal).");
				enabled = false;
				return;
			}
		
		// Readback starts only after every capability check has passed.
		StartCoroutine("ReadPixelsAfter");
	}

	
	// Init
	void OnEnable () 
	{
		// Set Camera depth mode
		m_Camera = GetComponent<Camera> ();
		// The OR keeps any depth modes already set while also asking for the depth texture.
		m_Camera.depthTextureMode |= DepthTextureMode.Depth;
		
		// Sized from m_RTexture, with no mipmaps and linear color; the cached width and height
		// then bound Update's random pixel picks.
		m_Texture = new Texture2D( m_RTexture.width,m_RTexture.height,TextureFormat.ARGB32, false , true );
		m_Texture.filterMode = FilterMode.Point;


			texture_Heigth = m_Texture.height;
			texture_Width = m_Texture.width;
	}

	
	void OnDestroy () 
	{

		
		if ( m_Material )
			DestroyImmediate ( m_Material );
		
		if ( m_RWSCamera )
			DestroyImmediate ( m_RWSCamera.gameObject );
		
		DestroyImmediate  ( m_Texture );
	}
	
	
	void OnPreRender () 
	{
	}
	
	[ImageEffectOpaque]
	void OnRenderImage ( RenderTexture source, RenderTexture destination ) 
	{
		// A temporary texture the size of the source, released in both branches below.
		RenderTexture fullSize = RenderTexture.GetTemporary( source.width, source.height);
		Graphics.Blit ( fullSize, fullSize, Material , 0 );

		
		// In debug mode the pass-1 output is shown directly; otherwise pass 2 composites it over
		// the source.
		if (DebugRain)
		{
			RenderTexture.active = fullSize;
			
			Graphics.Blit( source, fullSize, Material, 1);
			
			Graphics.Blit(fullSize, destination);
            RenderTexture.ReleaseTemporary(fullSize);
        }
		else
		{
			Graphics.Blit (source, fullSize, Material, 1 );
			
		    // Pass 2 reads the pass-1 result through _RainTex while it draws the source into the
		    // destination.
		    Material.SetTexture ( "_RainTex", fullSize );	
			
			Graphics.Blit ( source, destination, Material, 2 );
			
            RenderTexture.ReleaseTemporary( fullSize );
		}
	}
	
    void OnPostRender ()
    {
        // The readback waits until after rendering and runs once for each coroutine request,
        // because the flag is cleared after it.
        if( _postrenderRead  )
        {
			ReadTexture();
			
            _postrenderRead = false;
        }
    }
    
    RenderTexture _OldRT;
	
	IEnumerator ReadPixelsAfter() 
	{
		while ( true )
		{
			// Records which render texture the next readback will activate before waiting.
			_OldRT = m_RTexture;
			
			yield return new WaitForSeconds(WaitSecondsTR);
			
			_postrenderRead = true;
		}
	}
	
	/// <summary>
	/// Turns a byte channel into 0..1; for example 255 becomes 1.0 and 128 about 0.502.
	/// </summary>
	private static float divide255 = 1/255F;
	
	
	void ReadTexture() 
	{
		RenderTexture.active = _OldRT;
		
		if ( ReadPixelsDelayed )
		{
			// ReadPixels copies from the active render texture set above into m_Texture, starting
			// at its origin.
			m_Texture.ReadPixels( new Rect(0,0,m_RTexture.width, m_RTexture.height), 0,0);
			
			// Uploads the copied pixels without building mipmaps and keeps the texture readable.
			m_Texture.Apply(false, false);
		}
	}
	
	public bool getColors = true;
	Color32[] colores;
	
	int texture_Heigth;
	int texture_Width;
	
	void Update()
	{
		// When getColors is false, the array fetched earlier is sampled again.
		if ( getColors )
				colores = m_Texture.GetPixels32();
		
		float n = m_Camera.nearClipPlane;
		float f = m_Camera.farClipPlane;
		for (int i = 0; i < m_DensityParticles; i++)
		{
			
			int px = Random.Range( 0, texture_Width );
		    	
			int py = Random.Range( 0, texture_Heigth ); 
			
			// Row-major index; for example, with width 256, px 10 and py 2 give index 522.
			float depth = colores[ py * texture_Width + px ].r * divide255; 
			
			// Only depths below 1 emit; a red byte of 255 gives exactly 1 and is skipped.
			if ( depth<1 )
			{
				Color color = RandomColor1;
				float randomCol = Random.Range ( 0.0F, 1.0F );
				// Values of 0.5 or more pick RandomColor2, so each color has about half the
				// chance.
				if ( randomCol>=0.5F )
					color = RandomColor2;
			
				
				// For example, startSize 2, randomCol 0.6 and RandomSize 2 give a size of 0.6.
				float size = m_Splash_PSystem.startSize * randomCol / RandomSize;
				
				// The z value is the distance from the camera; with depth 0.5, far plane 100 and
				// size 0.6 it is 49.7, which pulls the splash toward the camera by half its size.
				Vector3 worldPos = m_Camera.ScreenToWorldPoint(new Vector3(px, py, depth* m_Camera.farClipPlane - size * 0.5F ) );
				
 				m_Splash_PSystem.Emit( worldPos, m_Splash_PSystem.startSpeed * Vector3.up, size, m_Splash_PSystem.startLifetime, color );
				
				if ( m_DebugMode )
				{
					// Draws a blue line one unit up from each splash that stays for one second.
					Debug.DrawLine( worldPos, worldPos + Vector3.up,Color.blue, 1 );
				}
				
			}
			
		}
		
		if ( m_FollowObject!=null )
		{
			// Moves the camera to the followed object plus Offset after the splashes are emitted.
			this.transform.position = m_FollowObject.position + Offset; 
		}
	}

}
