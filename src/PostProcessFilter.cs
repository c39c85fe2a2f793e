/*
 * Points the parent camera, and a far camera if one is found, at a shared full-screen render
 * texture. After rendering, it blurs a downsampled copy and composites it to the screen with the
 * blur material's last pass. Awake finds the cameras. Start checks support, then either creates
 * the material and texture or logs the problem and deactivates the object. OnPostRender also
 * rebuilds the texture when it is missing, lost or no longer matches the screen width, unless
 * OnOrientationChanged has set a short delay.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class PostProcessFilter : PostEffectsBase 
{
	private const string FAR_CAMERA = "FarCamera";
	private const RenderTextureFormat TEXTURE_FORMAT = RenderTextureFormat.ARGB32;
	private const int DEPTH_BUFFER = 32;
	
	/// <summary>
	/// Right-shift count for the blur target size: 1 halves each dimension, 0 keeps full size.
	/// </summary>
	public int _downsample = 1;
	
	public int _blurIterations = 1;
	public float _blurSize = 5.0f;
	public Shader _blurShader;
	
	[Range(1.0f, 10.0f)]
	public float _blendMultiplier = 4.0f;
	
	private int rtW, rtH;
	private Material _blurMaterial;
	private bool _resizeRequested = false;
	
	private Camera _mainCamera;
	private Camera _farCamera;
	
	private bool _enabled = false;
	
	private float resetTime;
	
	private void Awake()
	{
		SetupCameras();
		_enabled = true;
	}
	
	private void SetupCameras()
	{
		// Requires this object to have a parent; the far camera is an optional child of that
		// parent with the FAR_CAMERA name.
		var farCamera = this.transform.parent.FindChild(FAR_CAMERA);
		if (farCamera != null)
			_farCamera = farCamera.GetComponent<Camera>();
		
		_mainCamera = transform.parent.GetComponent<Camera>();
	}
	
	protected override void Start()
	{
		if (_enabled)
		{
			if (CheckSupport(false, TEXTURE_FORMAT) && !IsExcludedGraphicChip())
			{
				if (_blurMaterial == null)
				{
					_blurMaterial = CheckShaderAndCreateMaterial(_blurShader, _blurMaterial);
				}
				
				CreateRenderTexture();
			}
			else
			{
				DisablePostProcessEffect();
			}
		}
	}
	
	private void OnApplicationPause(bool pause)
	{
		if (!pause)
			_resizeRequested = true;
	}
	
	private bool IsExcludedGraphicChip()
	{
		var graphicsDeviceName = SystemInfo.graphicsDeviceName;
		// Matches device names that contain the vendor string and either of the two model numbers.
		return graphicsDeviceName.Contains("Adreno") && (graphicsDeviceName.Contains("420") || graphicsDeviceName.Contains("305"));
	}
	
	private void DisablePostProcessEffect()
	{
		Alsanor.Futurama.Log.Info("Post Process Effect not supported on this device (" + SystemInfo.graphicsDeviceName + ")");
		ResetCameras();
		_enabled = false;
		gameObject.SetActive(false);
	}
	
	private void CreateRenderTexture()
	{
		_mainCamera.targetTexture = new RenderTexture(Screen.width, Screen.height, DEPTH_BUFFER, TEXTURE_FORMAT);
		if (_farCamera != null)
			_farCamera.targetTexture = _mainCamera.targetTexture;
		
		// Example: a 1920x1080 texture with _downsample 1 gives a 960x540 blur target.
		rtW = _mainCamera.targetTexture.width >> _downsample;
		rtH = _mainCamera.targetTexture.height >> _downsample;
	}
	
	private void ResetCameras()
	{
		if (_mainCamera != null && _mainCamera.targetTexture != null)
		{
			var renderTexture = _mainCamera.targetTexture;
			
			// Both cameras share one texture, so it is released and destroyed once, after both
			// cameras are unbound.
			if (_farCamera != null && _farCamera.targetTexture != null)
				_mainCamera.targetTexture = _farCamera.targetTexture = null;
			
			_mainCamera.targetTexture = null;
			renderTexture.Release();
			Destroy(renderTexture);
		}
	}
	
	private bool IsEnabledAndSetUp()
	{
		return _enabled && _mainCamera != null && _mainCamera.targetTexture != null;
	}
	
	public void OnOrientationChanged()
	{
		ResetCameras();
		// OnPostRender will not rebuild the texture until 0.2 seconds have passed.
		resetTime = Time.time + 0.2f;
	}
	
	private void OnPostRender()
	{
		if(IsEnabledAndSetUp() && _blurMaterial != null)
		{
			_blurMaterial.SetFloat("_Intensity", _blendMultiplier);
			_blurMaterial.SetTexture("_ColorBuffer", _mainCamera.targetTexture);
			
			var rtBlurred = RenderTexture.GetTemporary(this.rtW,this.rtH, 0, RenderTextureFormat.RGB565);
			rtBlurred.filterMode = FilterMode.Bilinear;
			
			// Optimzed Gauss Blur (2 passes)
			Blur (_mainCamera.targetTexture, rtBlurred);
			
			Graphics.Blit(rtBlurred, null as RenderTexture, _blurMaterial, 3);
			
			RenderTexture.ReleaseTemporary(rtBlurred);
			
			// Marks the camera texture contents as no longer needed once compositing is done.
			_mainCamera.targetTexture.DiscardContents();
		}

		if(_enabled && _mainCamera != null && (_mainCamera.targetTexture == null || !_mainCamera.targetTexture.IsCreated() 
			|| Screen.width != _mainCamera.targetTexture.width))
		{
			// resetTime starts at 0, so outside an orientation change the rebuild happens on the
			// next post-render.
			if (Time.time > resetTime)
			{
				ResetCameras();
				CreateRenderTexture();
				_resizeRequested = false;
			}
		}
	}
	
	private void Blur (RenderTexture source, RenderTexture destination)
	{		
		// Scales the blur offset to the downsampled size: _downsample 1 gives 0.5, so a _blurSize
		// of 5 becomes an offset of 2.5.
		var invOffset = 1.0f / (1.0f * (1<<_downsample));
		
		_blurMaterial.SetVector("_Parameter", new Vector2(_blurSize * invOffset, -_blurSize * invOffset));
		// Pass 0 writes a downsampled copy into destination, which then becomes the input of each
		// iteration.
		Graphics.Blit (source, destination, _blurMaterial, 0);
		source = destination;
		
		for (int i = 0; i < _blurIterations; ++i)
		{
			// Each iteration widens the offset by i: with a base of 2.5, iteration 0 uses 2.5 and
			// iteration 1 uses 3.5.
			float iterationOffs = (i*1.0f);
			_blurMaterial.SetVector("_Parameter", new Vector4((_blurSize * invOffset) + iterationOffs, -(_blurSize * invOffset) - iterationOffs, 0.0f, 0.0f));
			
			var rt0 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
			rt0.filterMode = FilterMode.Bilinear;
			// Passes 1 and 2 run the two blur directions through temporary textures, and the
			// result is copied back into destination.
			Graphics.Blit(source, rt0, _blurMaterial, 1);
			
			var rt1 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
			rt1.filterMode = FilterMode.Bilinear;
			Graphics.Blit(rt0, rt1, _blurMaterial, 2);
			RenderTexture.ReleaseTemporary(rt0);
			Graphics.Blit(rt1, destination);
			RenderTexture.ReleaseTemporary(rt1);
		}
	}
	
	private void OnDestroy()
	{
		ResetCameras();
		
		if (_mainCamera != null && _mainCamera.targetTexture != null)
		{
			_mainCamera.targetTexture.DiscardContents();
			Destroy(_mainCamera.targetTexture);
			_mainCamera.targetTexture = null;
		}
		
		if (_farCamera != null)
			_farCamera.targetTexture = null;
		
		_blurMaterial = null;
		_mainCamera = null;
		_farCamera = null;
	}
}
