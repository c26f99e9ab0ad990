/*
 * Blurs each rendered frame: it shrinks the frame, passes it through BlurMaterial Iterations
 * times, then copies the result to the screen.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BoxBlur : MonoBehaviour 
{
	public Material BlurMaterial;
	[Range(0, 10)]
	public int Iterations;
	[Range(0,4)]
	public int DownRes;

	void OnRenderImage (RenderTexture src, RenderTexture dst) 
	{
		// Each step of the right shift halves the size, so a 1920-wide frame with DownRes 2 gives
		// rtW 480.
		int rtW = src.width >> DownRes;
		int rtH = src.height >> DownRes;

		RenderTexture rt = RenderTexture.GetTemporary (rtW, rtH);

		Graphics.Blit (src, rt);

		for (int i = 0; i < Iterations; i++) 
		{
			RenderTexture rt2 = RenderTexture.GetTemporary(rtW, rtH);
			Graphics.Blit(rt, rt2, BlurMaterial);
			RenderTexture.ReleaseTemporary(rt);
			rt = rt2;
		}


		Graphics.Blit (rt, dst);
		RenderTexture.ReleaseTemporary (rt);
	}

}
