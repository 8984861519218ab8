/*
 * Animates an NGUI UISprite by changing its sprite name each time a frame interval passes. Time is
 * counted in thirtieths of a second, scaled from Time.deltaTime. The intervals array, when it is
 * not empty, gives each step its own length in place of interval. A frame name is prefix plus
 * either the matching entry of subprefixes or the index padded to two digits. Setting any of the
 * wrapper properties restarts the animation from frame 0.
 */
using UnityEngine;

public class SpriteAnim : MonoBehaviour {

	public int interval;
	public int[] intervals;
	public string prefix;
	public string[] subprefixes;
	public int count;
	public bool once;
	public bool reverse;

	UISprite			sprite;
	string name;
	int current;
	float delayTime;
	int intervalcount;

	void Start(){
		this.Reset();
		this.sprite = this.GetComponent<UISprite>();
	}

	/// <summary>
	/// An interval of 0 or less freezes the current frame, but the sprite name is still set every
	/// frame.
	/// </summary>
	void Update(){
		int interval = 0;
		if( this.intervals.Length == 0 )
			interval = this.interval;
		else 
			interval = this.intervals[intervalcount];

		if (interval > 0) {
			// At 30 fps, delayTime grows by 1 per frame, so an interval of 3 advances every 3
			// frames (0.1 s). At 60 fps it takes 6 frames.
			this.delayTime += Time.deltaTime * 30f;
			if (this.delayTime >= interval) {
				this.current++;
				// With once set, the animation stays on the last frame; otherwise it wraps back to
				// frame 0.
				if (this.current >= this.count) {
					if( this.once ){
						this.current = this.count-1;
					} else {
						this.current = 0;
					}
				}
				if( this.intervals.Length > 0 ){
					this.intervalcount++;
					if( this.intervalcount >= this.intervals.Length )
						this.intervalcount = 0;
				}
				this.delayTime = 0;
			}
		}
		if( this.prefix != null ){
			int sprindex = this.current;
			// Reverse maps frame 0 to count-1, so the same counter plays the frames backwards.
			if( this.reverse )
				sprindex = this.count-1-this.current;
			if( this.subprefixes != null && this.subprefixes.Length > 0 )
				this.sprite.spriteName = this.prefix + this.subprefixes[sprindex];
			else
				this.sprite.spriteName = this.prefix + sprindex.ToString("00");
		}
	}

	public string namePrefix {
		get{ return this.prefix; }
		set{ this.prefix = value; this.Reset(); }
	}

	public int animInterval {
		set{ this.interval = value; this.Reset(); }
	}

	public int spriteCount {
		set{ this.count = value; this.Reset(); }
	}

	public bool animOnce {
		set{ this.once=value; this.Reset(); }
	}

	public void Reset(){
		this.current = 0;
		this.delayTime = 0;
		this.intervalcount = 0;
	}

}
