/*
 * On Awake, sets the camera's viewport rect so the picture keeps the m_x_aspect:m_y_aspect ratio.
 * The picture is centred, with bars above and below or at the sides.
 */
using UnityEngine;

public class AspectUtility : MonoBehaviour {
	// X / Y = Aspect ( 例：16 : 10　-> 16 / 10)
    public float m_x_aspect = 4.0f;
    public float m_y_aspect = 3.0f;

    void Awake() {
        var camera = GetComponent<Camera>();

        camera.rect = calcAspect( m_x_aspect,  m_y_aspect );
    }

    public Rect calcAspect( float width, float height ) {


       	// アスペクト比を求めます。
		float aspect = width / height;

		// 現在のアスペクト比から横の変更率を導き出す
        float window_aspect = (float)Screen.width / (float)Screen.height;
        //　現在の比率と変更したいアスペクト比を割って、今の比率をターゲットの比率からどれだけ変えれば良いかを調べる
        float scale = window_aspect / aspect;

        // レンダリングする最終的な範囲。最初は現在のアスペクト比での全体が入る。 
        Rect rect = new Rect(0.0f, 0.0f, 1.0f, 1.0f);

        // Example: for a 4:3 target (1.333) on a 16:9 screen (1.778), scale is 1.333, so newScale
        // is 0.75, x is 0.125 and width is 0.75, giving side bars. On a 3:4 screen, scale is
        // 0.5625, y is 0.21875 and height is 0.5625.
        if ( 1.0f > scale ) {
            //最終的に欲しいアスペクトのほうが大きい場合、上下にブランクが出来る
            rect.x = 0;
            rect.y = (1.0f - scale) / 2.0f;
            rect.width = 1.0f;
            rect.height = scale;
        }else{
            //横にブランク　
            float newScale = 1.0f / scale;
            rect.x = (1.0f - newScale) / 2.0f;
            rect.y = 0;
            rect.width = newScale;
            rect.height = 1.0f;
        }

        return rect;

    }

}
