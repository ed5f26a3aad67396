/*
 * Fits an orthographic camera to the screen against a 640x960 portrait layout: Awake sets aspect,
 * viewport and size from the screen ratio and records the layout offsets offx, offy and besy,
 * setClip narrows the view to a sub-rectangle of that layout, and OnPostRender counts frames in
 * cameco.
 */
using UnityEngine;

public class ViewPortAdjuster : MonoBehaviour {
	public	float	tOrtho;
	public	int		cameco;
	public	float	offx;
	public	float	offy;
	public	float	besy;

	void Awake()
	{
		const	float	SCK_WIDTH	= 640.0f / 960.0f;
		float	sck_lmt;
		float	scw	= (float)Screen.width / (float)Screen.height;
		if( SCK_WIDTH == scw ){		//	3:2
			camera.aspect	= scw;
			camera.rect		= new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
			tOrtho			= 480.0f; besy = 88.0f;
		}else if( SCK_WIDTH < scw ){		//	横長	3:2以外
			sck_lmt			= 0.75f;	//	4:3

			if( sck_lmt < scw ){
				camera.aspect	= sck_lmt;
				float	rt	= 1.0f - ( camera.aspect / scw );
				camera.rect	= new Rect( rt / 2, 0, 1 - rt, 1.0f );
				tOrtho		= 480.0f;
				offx		= 40.0f;
			}else{
				camera.aspect	= scw;
				camera.rect		= new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
				tOrtho			= 480.0f;
				offx			= 960.0f*(scw-SCK_WIDTH)/2;
			}
			besy				= 88.0f;
		}else{									//	縦	3:2以外（ 2:3基準 ）
			sck_lmt				= 0.5f;		//	1:2
			if( sck_lmt < scw ){
				offy			= (640.0f*((float)Screen.height/(float)Screen.width-1.5f))/2;
				camera.aspect	= scw;
				camera.rect		= new Rect( 0.0f, 0.0f, 1.0f, 1.0f );
				tOrtho = 480.0f * SCK_WIDTH / scw;
				float	base_sck	= 640.0f/1136.0f;
				if( base_sck < scw ){
					sck_lmt		= 1136.0f/640.0f;
					besy		= ((568.0f*(sck_lmt-(float)Screen.height/(float)Screen.width))/sck_lmt);
				}
			}else{
				camera.aspect	= sck_lmt;
				float	rt	= 1.0f - ( scw / camera.aspect );
				camera.rect	= new Rect( 0, rt / 2, 1.0f, 1-rt );
				tOrtho = 480.0f * SCK_WIDTH / sck_lmt;
				offy		= 160.0f;
			}
		}
		camera.orthographicSize	= tOrtho;
	}

	public void		setClip( float bb ,float clx, float cly, float clw, float clh )
	{
		const	float	SCK_WIDTH	= 640.0f / 960.0f;
		float	yyrat,xxrat,xpos,ypos;
		float	scw	= (float)Screen.width / (float)Screen.height;
		if( SCK_WIDTH < scw ){
			xpos = 1.0f - ( SCK_WIDTH / scw );
			ypos = 0.0f;
			xxrat = (640.0f * Screen.height) / (960.0f * Screen.width );
			yyrat = 1.0f;
		}else{
			xpos = 0.0f;
			ypos = 1.0f - ( scw / SCK_WIDTH );
			xxrat = 1.0f;
			yyrat = (960.0f * Screen.width) / (640.0f * Screen.height );
		}
		// Layout y runs down from the top while viewport y runs up, hence the flip, and xpos/2 or
		// ypos/2 centres the 2:3 area; a clip of 0,0,640,960 gives orthographicSize 480 and
		// position (bb,0,0).
		camera.rect			= new Rect( ( clx / 640.0f )*xxrat + xpos/2, ( 1 -((cly+clh) / 960.0f) )*yyrat+ypos/2, clw/640.0f*xxrat, clh/960.0f*yyrat );
		camera.aspect		= clw / clh;
		camera.orthographicSize	= clh * 480.0f / 960;
		transform.position = new Vector3(
			bb + clx - ( 640.0f - clw ) / 2,
			( 960.0f - clh ) / 2 - cly,
			0.0f );
	}

	void OnPostRender ()
	{
	    cameco ++;
    }
}
