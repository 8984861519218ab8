/*
 * Takes screenshots at the end of rendering. A camera-attached component runs OnPostRender after
 * the camera draws, so ReadPixels there reads a finished frame. Each Capture overload adds a
 * closure to the doCapture multicast delegate and starts CoCapture, which sets IsDone false and
 * waits frame by frame. OnPostRender then runs every queued capture at once, replaces the delegate
 * with a no-op and sets IsDone true, which ends every waiting coroutine. Callers can yield on the
 * returned Coroutine to wait until the PNG has been written.
 */
using UnityEngine;
using System.Collections;

public class ScreenCapture : MonoBehaviour
{

    public bool IsDone { get; private set; }

    /// <summary>
    /// Starts as a no-op so that += and invocation never act on a null delegate.
    /// </summary>
    private DoCapture doCapture = new DoCapture(() => { return; });
    delegate void DoCapture();

    void Awake()
    {
        // Starting as done keeps OnPostRender from invoking anything until a capture is requested.
        this.IsDone = true;
    }

    void OnPostRender()
    {
        if (this.IsDone == false)
        {
            this.doCapture();
            // Replacing the delegate after invoking it makes each queued capture run exactly once.
            // Several Capture calls in the same frame all run in this single pass.
            this.doCapture = new DoCapture(() => { return; });
            this.IsDone = true;
        }
    }

    public Coroutine Capture()
    {
        this.doCapture += new DoCapture(() => { ExecCapture(); return; });
        return StartCoroutine(this.CoCapture());
    }

    public Coroutine Capture(Rect r)
    {
        this.doCapture += new DoCapture(() => { ExecCapture(r); return; });
        return StartCoroutine(this.CoCapture());
    }

    public Coroutine Capture(Camera camera, Vector2 world_left_top, Vector2 world_right_bottom)
    {
        this.doCapture += new DoCapture(() => { ExecCapture(camera, world_left_top, world_right_bottom); return; });
        return StartCoroutine(this.CoCapture());
    }

    public Coroutine Capture(int x, int y, int w, int h)
    {
        this.doCapture += new DoCapture(() => { ExecCapture(x, y, w, h); return; });
        return StartCoroutine(this.CoCapture());
    }

    private IEnumerator CoCapture()
    {
        // StartCoroutine runs this coroutine up to its first yield at once, so IsDone is already
        // false when Capture returns.
        this.IsDone = false;

        while (this.IsDone == false)
        {
            yield return null;
        }
    }

    private static string ExecCapture()
    {
        return ExecCapture(0, 0, Screen.width, Screen.height);
    }

    private static string ExecCapture(Rect r)
    {
        return ExecCapture((int)r.x, (int)r.y, (int)r.width, (int)r.height);
    }

    private static string ExecCapture(Camera camera, Vector2 world_left_top, Vector2 world_right_bottom)
    {
        var r = WorildToScreenRect(camera, world_left_top, world_right_bottom);
        return ExecCapture(r);
    }

    /// <summary>
    /// The rectangle is in screen pixels with its origin at the bottom left, read from the current
    /// render target into an RGB24 texture. The texture is written as PNG to the path from
    /// Utility.ScreenshotPath, then destroyed.
    /// </summary>
    private static string ExecCapture(int x, int y, int w, int h)
    {
		Debug.Log(string.Format("!!!!Capture!!!! x: {0}, y: {1}, w: {2}, h: {3}", x, y, w, h));
        
        // Capture
        var texture = new Texture2D(w, h, TextureFormat.RGB24, false);
        texture.ReadPixels(new Rect(x, y, w, h), 0, 0);
        texture.Apply();

        var path = Utility.ScreenshotPath();
        Utility.WriteTexturePNG(path, texture);
        Destroy(texture);

        return path;
    }

    public static Vector2 WorildToScreenPoint(Camera camera, Vector2 world_pos)
    {
        Debug.Assert(camera != null);
        return camera.WorldToScreenPoint(world_pos);
    }

    /// <summary>
    /// In screen space y grows upward, so the bottom-right corner gives the rectangle's lower y.
    /// Example: lt (100, 400) and rb (300, 100) give x 100, y 100, w 200, h 300.
    /// </summary>
    public static Rect WorildToScreenRect(Camera camera, Vector2 world_left_top, Vector2 world_right_bottom)
    {
        var lt = WorildToScreenPoint(camera, world_left_top);
        var rb = WorildToScreenPoint(camera, world_right_bottom);

        var x = lt.x;
        var y = rb.y;
        var w = Mathf.Abs(lt.x - rb.x);
        var h = Mathf.Abs(lt.y - rb.y);

        return new Rect(x, y, w, h);
    }

}
