/*
 * Camera effect that, when enabled, renders every lower-depth camera once into a downsampled
 * temporary texture and redirects its own camera there. After each render it blurs that texture
 * through repeated vertical and horizontal shader passes and draws the result to the screen. Awake
 * must run before OnEnable, because both enable and disable use the cached camera. If the shader
 * resources fail, the unblurred texture is drawn as it is; OnDisable releases the texture and
 * destroys the material.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu ("Image Effects/Blur/Blur (Optimized)")]
public class PostEffectBlur : PostEffectsBase {
	public enum BlurType {
		StandardGauss = 0,
		SgxGauss = 1,
	}
	
	/// <summary>
	/// A null target in Graphics.Blit means the screen backbuffer.
	/// </summary>
	private const RenderTexture SCREEN = null;
	
	[SerializeField]
	private BlurType m_blur_type = BlurType.StandardGauss;
	[SerializeField]
	private Shader m_blur_shader = null;
	[SerializeField, Range(0, 4)]
	private int m_downsample;
	[SerializeField, Range(0, 4)]
	private int m_blur_iterations;
	[SerializeField, Range(0, 10)]
	private float m_blur_size;
	
	private Material m_blur_material = null;
	
	private RenderTexture m_render_texture;
	private Camera m_camera;
	
	public float BlurSize {
		get { return m_blur_size; }
		set { m_blur_size = value; }
	}
	
	protected override bool check_resources() {
		check_support(false);
		m_blur_material = check_shader_and_create_material (m_blur_shader, m_blur_material);
		if (!is_supported) {
			report_auto_disable();
		}
		return is_supported;
	}
	
	void OnDisable() {
		m_camera.targetTexture = null;
		RenderTexture.ReleaseTemporary(m_render_texture);
		
		DestroyImmediate(m_blur_material);
	}
	
	void OnEnable() {
		//take care of all the render textures
		int w = (int)m_camera.pixelWidth >> m_downsample;
		int h = (int)m_camera.pixelHeight >> m_downsample;
		// The shifts above divide the camera size by 2^m_downsample, so a width of 1920 with
		// downsample 2 gives 480.
		m_render_texture	= RenderTexture.GetTemporary(w, h, 24);
		m_render_texture.filterMode = FilterMode.Bilinear; // ensure texture interpolation is available
		
		if (!m_render_texture.IsCreated()) {
			m_render_texture.Create ();
		}
		
		//Draw to render texture
		IEnumerable<Camera> behind_cameras = Enumerable
			.Where(Camera.allCameras, x => x.depth < m_camera.depth)
			.OrderBy(x => x.depth);
		// The cameras render in rising depth order, so deeper ones draw over earlier ones; each
		// target is cleared afterwards so those cameras return to the screen.
		foreach (var o in behind_cameras) {
			o.targetTexture = m_render_texture;
			o.Render();
			o.targetTexture = null;
		}
		
		// This camera also draws into the shared texture; OnPostRender detaches it before
		// blitting.
		m_camera.targetTexture = m_render_texture;
	}

	void OnPostRender () {		
		//turn off render texture
		m_camera.targetTexture = null;
		// The target is cleared first so the blit to SCREEN reaches the backbuffer and not the
		// texture being read.
		if (!check_resources ()) {
			Graphics.Blit (m_render_texture, SCREEN);
			return;
		}
		
		// Scales offsets to the reduced resolution: downsample 2 gives 0.25.
		float widthMod = 1.0f / (1 << m_downsample);
		
		m_blur_material.SetVector ("_Parameter", new Vector4 (m_blur_size * widthMod, -m_blur_size * widthMod, 0.0f, 0.0f));
		int rtW = m_render_texture.width;
		int rtH = m_render_texture.height;
		RenderTexture rt = RenderTexture.GetTemporary (rtW, rtH, 0, m_render_texture.format);
		rt.filterMode = FilterMode.Bilinear;
		rt.DiscardContents();
		
		//downsample
		Graphics.Blit (m_render_texture, rt, m_blur_material, 0);
		
		// StandardGauss uses material passes 1 and 2, and SgxGauss uses passes 3 and 4; pass 0 is
		// the initial copy.
		int pass = (m_blur_type == BlurType.StandardGauss) ? 0 : 2;
		
		for (int i = 0; i < m_blur_iterations; i++) {
			float iterationOffs = (i * 1.0f);
			// The offset grows by one texel step per iteration to widen the blur; with zero
			// iterations, only the pass-0 copy reaches the screen.
			m_blur_material.SetVector ("_Parameter", new Vector4 (m_blur_size * widthMod + iterationOffs, -m_blur_size * widthMod - iterationOffs, 0.0f, 0.0f));
			
			//vertical blur
			RenderTexture rt2 = null;
			rt2 = RenderTexture.GetTemporary (rtW, rtH, 0, m_render_texture.format);
			rt2.filterMode = FilterMode.Bilinear;
			rt2.DiscardContents();
			Graphics.Blit (rt, rt2, m_blur_material, 1 + pass);
			// Each source is released as soon as it has been read, so at most two temporaries are
			// held at once.
			RenderTexture.ReleaseTemporary (rt);
			rt = rt2;
			
			//horizontal blur
			rt2 = RenderTexture.GetTemporary (rtW, rtH, 0, m_render_texture.format);
			rt2.filterMode = FilterMode.Bilinear;
			rt2.DiscardContents();
			Graphics.Blit (rt, rt2, m_blur_material, 2 + pass);
			RenderTexture.ReleaseTemporary (rt);
			rt = rt2;
		}
		//draw blurred render texture to backbuffer
		Graphics.Blit (rt, SCREEN);
		
		rt.DiscardContents();
		// The last temporary is released after it has been shown; m_render_texture stays allocated
		// until OnDisable.
		RenderTexture.ReleaseTemporary (rt);
	}
	
	void Awake() {
		// Caches the camera used by OnEnable, OnPostRender and OnDisable.
		m_camera = GetComponent<Camera>();
	}
}
