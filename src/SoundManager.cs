/*
 * Exposes one method per game sound on top of AudioController, each playing a fixed audio ID.
 * Music goes through PlayBGM, which records the current ID and AudioObject. ResumeBGM uses that
 * record to unpause or restart the track, StopBGM clears it, and PitchBGM changes the pitch of the
 * object it holds. Effects go through Play with an optional delay and pitch, and PlayJewel and
 * PlayBurst compute the pitch in semitone steps. SetSoundBGM and SetSoundSE switch whole
 * categories by setting their volume to 1 or 0.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    //----------------------------------------------------------------------------
    //表
    //このあとのコードで使われるので、先に定義しておく

    //カテゴリ
    //カテゴリを定義しておくとSoundBGMやSoundJINGLEをなどを個別に制御できる
    //BGM: 基本的な音
    private const string categoryBGM = "BGM";

    //Jingle: 場面転換等で使用する音
    //   BGMはループ設定になってる再生が終了しないが、
    //  Jingleはループ設定になってないので、再生終了したタイミングで処理を実行させたいときに使う
    private const string categorySE = "SE";
    /// <summary>
    /// Used only by StopJingle, which stops every sound in this category at once.
    /// </summary>
    private const string categoryJINGLE = "JINGLE";

    //GameStart時に使用するID
    private const string bgm00 = "bgm00";   //タイトルBGM

    //GameMainで使用するID
    private const string bgm01 = "bgm01";   //メインゲームBGM

    //BonusResultで使用するID
    private const string bgm03 = "bgm03";   //ボーナス結果BGM

    private const string bgm04 = "bgm04";   //エンドレス・チャレンジBGM

    /// <summary>
    /// These IDs are passed to AudioController unchanged, so each one must match the name of an
    /// audio item set up there.
    /// </summary>
    private const string start = "start";
    private const string result = "result";
    private const string mission = "mission";
    private const string clear = "clear";

    private const string plain = "plain";
    private const string jewel = "jewel";
    private const string chain = "chain";
    private const string platinum = "platinum";
    private const string death = "death";

    private const string tough = "tough";

    private const string select = "select";
    private const string cancel = "cancel";
    private const string switching = "switching";
    private const string paused = "paused";
    private const string returned = "returned";

    private const string bell = "bell";
    private const string regi = "regi";
    private const string not = "not";
    private const string paperin = "paperin";
    private const string paperout = "paperout";
    private const string drop = "drop";
    private const string ok = "ok";
    private const string equipon = "equipon";
    private const string equipoff = "equipoff";

    private const string antigrav = "antigrav";
    private const string reverse = "reverse";
    private const string gyrate = "gyrate";
    private const string treasure = "treasure";
    private const string battery = "battery";
    private const string panic = "panic";
    private const string miracle = "miracle";
    private const string unbreak = "unbreak";
    private const string cure = "cure";

    /// <summary>
    /// Shared by PlayBGM, ResumeBGM, StopBGM and PitchBGM. The ID can be set while playingMusic is
    /// null, when PlayMusic returned nothing.
    /// </summary>
    private string playingMusicID = null;
    private AudioObject playingMusic = null;

    //----------------------------------------------------------------------------
    //メソッド定義

    void Awake()
    {
    }

    public void Start()
    {
    }

    /// <summary>
    /// BGM再生
    /// </summary>
    private AudioObject PlayBGM(string id, float delay = 0f, float pitch = 1f)
    {
        // Plays at volume 1 after the given delay. Pitch is applied only when an object came back.
        // The ID and object are stored even if ao is null, so ResumeBGM can try again later.
        AudioObject ao = AudioController.PlayMusic(id, 1, delay);
        if (ao != null)
        {
            ao.pitch = pitch;
        }

        this.playingMusicID = id;
        this.playingMusic = ao;
        return ao;
    }

    public void ResumeBGM()
    {
        // There are two cases: a held, paused track is unpaused; a remembered ID with no object is
        // played again from the start at pitch 1. A held track that is not paused is left as it
        // is.
        if( this.playingMusic != null && this.playingMusic.IsPaused() == true ){
            AudioController.UnpauseMusic();
            return;
        }
        else if( string.IsNullOrEmpty(this.playingMusicID) == false && this.playingMusic == null ){
            this.PlayBGM(this.playingMusicID, 0f, 1f);
        }
    }

    public void PauseBGM()
    {
        // The ID and object are kept, so a later ResumeBGM can unpause the same track.
        AudioController.PauseMusic();
    }

    public void StopBGM()
    {
        // Clearing both fields means a later ResumeBGM has nothing to resume.
        AudioController.StopMusic();

        this.playingMusicID = null;
        this.playingMusic = null;
    }

    public void PitchBGM(bool isHigh)
    {
        if( this.playingMusic != null ){
            // Sets 1.2 when high and 1 otherwise, on the current object only. The next PlayBGM
            // starts again at its own pitch argument.
            this.playingMusic.pitch = ( isHigh == false ) ? 1f : 1.2f;
        }
    }

    /// <summary>
    /// SE再生
    /// </summary>
    private AudioObject Play(string id, float delay = 0f, float pitch = 1f)
    {
        AudioObject ao = AudioController.Play(id, 1, delay);
        if (ao != null)
        {
            ao.pitch = pitch;
        }
        return ao;
    }

    /// <summary>
    /// タイトル BGM
    /// </summary>
    public void PlayTitle()
    {
        DebugLog("*** SoundManager | PlayTitle");
        this.PlayBGM(bgm00);
    }

    /// <summary>
    /// 商会 BGM
    /// </summary>
    public void PlayShop()
    {
        DebugLog("*** SoundManager | PlayShop");
        this.PlayBGM(bgm03);
    }

    /// <summary>
    /// ゲーム開始
    /// </summary>
    public void PlayStart(Consts.GameMode mode)
    {
        // Stopping first also clears the remembered track. The start effect then plays at once,
        // and the game music is passed a delay of 2 so it follows it.
        this.StopBGM();

        this.Play(start);
        this.PlayGame(mode, 2f);
    }

    /// <summary>
    /// ゲームプレイ BGM
    /// </summary>
    public void PlayGame(Consts.GameMode mode, float delay)
    {
        // Only the three listed modes start music. Any other mode plays nothing and leaves the
        // stored music fields as they were.
        switch (mode)
        {
            case Consts.GameMode.NORMAL:
                DebugLog("*** SoundManager | PlayGame Normal");
                this.PlayBGM(bgm01, delay);
                break;
            case Consts.GameMode.ENDLESS:
            case Consts.GameMode.CHALLENGE:
                DebugLog("*** SoundManager | PlayGame Endless");
                this.PlayBGM(bgm04, delay);
                break;
        }
    }
	
	/// <summary>
    /// ゲーム終了
    /// </summary>
    public void PlayResult(bool isMission)
    {
        DebugLog("*** SoundManager | PlayResult");
        if (isMission)
        {
            this.Play(clear);
        }
        else
        {
            this.Play(result);
        }
    }

	/// <summary>
    /// ミッションスポーン
    /// </summary>
    public void PlayMission()
    {
        DebugLog("*** SoundManager | PlayMission");
        this.Play(mission);
    }

    /// <summary>
    /// ゲーム終了
    /// </summary>
    public void PlayResult()
    {
        DebugLog("*** SoundManager | PlayResult");
        this.Play(result);
    }

    /// <summary>
    /// ミッション成功
    /// </summary>
    public void PlayClear()
    {
        DebugLog("*** SoundManager | PlayClear");
        this.Play(clear);
    }

    /// <summary>
    /// ジングルSE止める
    /// </summary>
    public void StopJingle()
    {
        DebugLog("*** SoundManager | StopJingle");
        AudioController.StopCategory(categoryJINGLE);
    }

    /// <summary>
    /// 装備
    /// </summary>
    public void PlayEquipON()
    {
        DebugLog("*** SoundManager | PlayEquipON");
        this.Play(equipon);
    }

    /// <summary>
    /// 装備解除
    /// </summary>
    public void PlayEquipOFF()
    {
        DebugLog("*** SoundManager | PlayEquipOFF");
        this.Play(equipoff);
    }

    /// <summary>
    /// 石破壊・プラチナ以外
    /// </summary>
    public void PlayPlain()
    {
        DebugLog("*** SoundManager | PlayPlain");
        this.Play(plain);
    }

    /// <summary>
    /// 石破壊・コンボ中
    /// </summary>
    public void PlayJewel(int bonusCounter, bool canBreaking, Consts.RockType type, int life)
    {
        // The pitch uses 2^(n/12), which raises the sound by n semitones. A stone that can't be
        // broken plays platinum, pitched by life: life 12 gives 2.0 and life 0 gives 1.0. A
        // counter of 10 or more plays chain at normal pitch. Below that, ORE plays plain and other
        // types play jewel, at 2^((counter-1)/12): counter 1 gives 1.0 and counter 4 gives about
        // 1.19.
        string id;
        float pitch;
        if (!canBreaking)
        {
            DebugLog("*** SoundManager | PlayJewel platinum");
            id = platinum;
            pitch = Mathf.Pow(2, life / 12f);
        }
        else if (bonusCounter >= 10)
        {
            DebugLog("*** SoundManager | PlayJewel chain");
            id = chain;
            pitch = 1f;
        }
        else
        {
            pitch = Mathf.Pow(2, (bonusCounter - 1) / 12f);
            if (type == Consts.RockType.ORE)
            {
                DebugLog("*** SoundManager | PlayJewel plain");
                id = plain;
            }
            else
            {
                DebugLog("*** SoundManager | PlayJewel jewel");
                id = jewel;
            }
        }
        this.Play(id, 0, pitch);
    }

    /// <summary>
    /// 死亡
    /// </summary>
    public void PlayDeath()
    {
        DebugLog("*** SoundManager | PlayDeath");
        this.Play(death);
    }

    public void PlaySpecial()
    {
        DebugLog("*** SoundManager | PlaySpecial");
        this.Play(chain);
    }

    /// <summary>
    /// バーストSE
    /// </summary>
    public void PlayBurst(int i, int max)
    {
        string id;
        float pitch;
        // The final step (i >= max-1) plays chain at normal pitch. Earlier steps climb one
        // semitone each. With max 5, i 0 to 3 play jewel at 1.0 up to about 1.19, and i 4 plays
        // chain.
        if (i >= max - 1)
        {
            DebugLog("*** SoundManager | PlayBurst chain");
            id = chain;
            pitch = 1f;
        }
        else
        {
            DebugLog("*** SoundManager | PlayBurst jewel");
            id = jewel;
            pitch = Mathf.Pow(2, i / 12f);
        }
        this.Play(id, 0, pitch);
    }

    /// <summary>
    /// 硬い石破壊
    /// </summary>
    public void PlayTough()
    {
        DebugLog("*** SoundManager | PlayTough");
        this.Play(tough);
    }

    /// <summary>
    /// 落下
    /// </summary>
    public void PlayDrop()
    {
        DebugLog("*** SoundManager | PlayDrop");
        this.Play(drop);
    }

    /// <summary>
    /// メニュー等の選択したとき
    /// </summary>
    public void PlaySelect()
    {
        DebugLog("*** SoundManager | PlaySelect");
        this.Play(select);
    }

    /// <summary>
    /// キャンセル
    /// </summary>
    public void PlayCancel()
    {
        DebugLog("*** SoundManager | PlayCancel");
        this.Play(cancel);
    }

    public void PlaySwithing()
    {
        DebugLog("*** SoundManager | PlaySwithing");
        this.Play(switching);
    }

    public void PlayPaused()
    {
        DebugLog("*** SoundManager | PlayPaused");
        this.Play(paused);
    }

    public void PlayReturned()
    {
        DebugLog("*** SoundManager | PlayReturned");
        this.Play(returned);
    }

    public void PlayBell()
    {
        DebugLog("*** SoundManager | PlayBell");
        this.Play(bell);
    }

    public void PlayRegi(float delay = 0)
    {
        DebugLog("*** SoundManager | PlayRegi");
        this.Play(regi, delay);
    }

    public void PlayNot()
    {
        // Calls Debug.Log directly, so this is the only method here whose message is actually
        // printed.
        Debug.Log("*** SoundManager | PlayNot");
        this.Play(not);
    }

    public void PlayPaperIN()
    {
        DebugLog("*** SoundManager | PlayPaperIN");
        this.Play(paperin);
    }

    public void PlayPaperOUT()
    {
        DebugLog("*** SoundManager | PlayPaperOUT");
        this.Play(paperout);
    }

    public void PlayOK()
    {
        DebugLog("*** SoundManager | PlayOK");
        this.Play(ok);
    }

    /// <summary>
    /// 重力無効化
    /// </summary>
    public void PlayAntiGrav()
    {
        DebugLog("*** SoundManager | PlayAntiGrav");
        this.Play(antigrav);
    }
    /// <summary>
    /// 上下反転
    /// </summary>
    public void PlayReverse()
    {
        DebugLog("*** SoundManager | PlayReverse");
        this.Play(reverse);
    }
    /// <summary>
    /// スピン中
    /// </summary>
    public void PlayGyrate()
    {
        DebugLog("*** SoundManager | PlayGyrate");
        this.Play(gyrate);
    }
    /// <summary>
    /// 宝
    /// </summary>
    public void PlayTreasure()
    {
        DebugLog("*** SoundManager | PlayTreasure");
        this.Play(treasure);
    }
    /// <summary>
    /// バッテリー
    /// </summary>
    public void PlayBattery()
    {
        DebugLog("*** SoundManager | PlayBattery");
        this.Play(battery);
    }
    /// <summary>
    /// パニック発動
    /// </summary>
    public void PlayPanic()
    {
        DebugLog("*** SoundManager | PlayPanic");
        this.Play(panic);
    }
    /// <summary>
    /// ミラクル発動
    /// </summary>
    public void PlayMiracle()
    {
        DebugLog("*** SoundManager | PlayMiracle");
        this.Play(miracle);
    }
    /// <summary>
    /// アンブレイク発動
    /// </summary>
    public void PlayUnbreak()
    {
        DebugLog("*** SoundManager | PlayUnbreak");
        this.Play(unbreak);
    }
    /// <summary>
    /// 元気
    /// </summary>
    public void PlayCure()
    {
        DebugLog("*** SoundManager | PlayCure");
        this.Play(cure);
    }

    // ボタンで設定を変更する場合
    public void SetSoundBGM(bool isOn)
    {
        // Turning on restores the volume before resuming, so the track comes back audible. Turning
        // off pauses first and then mutes. ResumeBGM restarts only a paused or lost track.
        if (isOn == true)
        {
            AudioController.SetCategoryVolume(categoryBGM, 1f);
            this.ResumeBGM();
        }
        else
        {
            this.PauseBGM();
            AudioController.SetCategoryVolume(categoryBGM, 0f);
        }
    }

    public void SetSoundSE(bool isOn)
    {
        // Changes only the effect category's volume. Nothing is paused or stopped.
        if (isOn == true)
        {
            AudioController.SetCategoryVolume(categorySE, 1f);
        }
        else
        {
            AudioController.SetCategoryVolume(categorySE, 0f);
        }
    }

    
    /// <summary>
    /// The body is empty, so every DebugLog call in this class does nothing.
    /// </summary>
    private void DebugLog(string msg)
    {
    }
}
