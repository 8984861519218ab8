/*
 * Measures elapsed real time from Time.realtimeSinceStartup, which Unity's time scale does not
 * affect. Start clears the lap list and records the start time. Strip records absolute lap
 * timestamps only while running, and Stop freezes the end time. GetTime and GetStrip turn these
 * into seconds since Start. Every value returned passes through Trim, which cuts it to whole
 * microseconds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ストップウォッチ
/// </summary>
public class StopWatch
{
    /// <summary>
    /// 活動中？
    /// </summary>
    private bool isActive = false;

    /// <summary>
    /// 開始時間
    /// </summary>
    private float startTime = 0f;

    /// <summary>
    /// ストップ時間
    /// </summary>
    private float stopTime = 0f;

    /// <summary>
    /// ラップタイム
    /// </summary>
    private List<float> stripTime = null;

    /// <summary>
    /// The capacity only reserves list space; it does not limit the number of laps.
    /// </summary>
    public StopWatch(int strip_capacity = 10)
    {
        this.stripTime = new List<float>(strip_capacity);
    }

    /// <summary>
    /// 計測開始
    /// </summary>
    public void Start()
    {
        // Restarting discards every lap from the previous run.
        this.stripTime.Clear();
        this.startTime = Time.realtimeSinceStartup;
        this.stopTime = 0f;
        this.isActive = true;
    }

    /// <summary>
    /// 計測終了
    /// </summary>
    public float Stop()
    {
        // A second Stop keeps the first stop time. Before any Start it returns 0, since both times
        // are 0.
        if (this.isActive == true)
        {
            this.stopTime = Time.realtimeSinceStartup;
            this.isActive = false;
        }
        return StopWatch.Trim(this.stopTime - this.startTime);
    }

    /// <summary>
    /// ラップタイム記録
    /// </summary>
    public int Strip()
    {
        // Returns -1 when not running; otherwise it returns the index of the new lap, which can be
        // passed to GetStrip.
        int sindex = -1;
        if (this.isActive == true)
        {
            this.stripTime.Add(Time.realtimeSinceStartup);
            sindex = this.stripTime.Count - 1;
        }
        return sindex;
    }

    /// <summary>
    /// 経過秒数
    /// </summary>
    public float GetTime()
    {
        float t = 0f;
        if (this.isActive == true)
        {
            t = Time.realtimeSinceStartup - this.startTime;
        }
        else
        {
            t = this.stopTime - this.startTime;
        }
        return StopWatch.Trim(t);
    }

    /// <summary>
    /// ラップタイム取得
    /// </summary>
    public float GetStrip(int index)
    {
        float t = 0f;
        if (0 <= index && index < this.stripTime.Count)
        {
            // Laps are stored as absolute timestamps, so each lap time counts from Start, not from
            // the previous lap.
            t = this.stripTime[index] - this.startTime;
        }
        return StopWatch.Trim(t);
    }

    /// <summary>
    /// ラップタイム数
    /// </summary>
    public int GetStripCount()
    {
        return this.stripTime.Count;
    }

    public override string ToString()
    {
        string msg = "{";
        msg += string.Format("time: {0}, active: {1}", this.GetTime(), this.isActive);
        if (this.stripTime.Count > 0)
        {
            msg += ", strip: {";
            for (int i = 0, imax = stripTime.Count; i < imax; ++i)
            {
                // The output reads like {time: 1.5, active: False, strip: {0: 0.5, 1: 1.2}}.
                msg += string.Format("{0}{1}: {2}", (i <= 0 ? string.Empty : ", "), i, this.GetStrip(i));
            }
            msg += "}";
        }
        msg += "}";
        return msg;
    }

    /// <summary>
    /// 誤差防止
    /// </summary>
    private static float Trim(float t)
    {
        // Truncates toward zero at microsecond precision. For example, 1.2345678 becomes 1234567
        // and then about 1.234567, within float precision.
        return (long)(t * 1000000) * 0.000001f;
    }
}
