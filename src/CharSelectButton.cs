/*
 * Drives one slot of the character-select grid. Awake places a hidden Automata under charPos.
 * SetCharaType records the character and its unlock and NEW flags, and SetSelect then shows the
 * character with those flags and its selection state. A slot marked through SetEmpty shows the
 * coming-soon object, and both setters skip their character work for it.
 */
using UnityEngine;
using Consts;

public class CharSelectButton : MonoBehaviour
{
	public UISprite	selectMark;					// 選択
	public GameObject	charPos;				// キャラクター表示位置
	public GameObject	newMark;					// NEW
	public int				index;				// キャラクターの番号
	public int				id;					// キャラクターID

	public CharacterSelect	parentDialog;		// キャラクター選択画面
	public GameObject comingsoon;//coming soon

	public bool				isUnlocked = true;	// 解禁済みかどうか
	public bool				isNew = true;		// 未選択かどうか
	
	Automata			automata;					// キャラクター

	bool						empty;				// 表示フラグ
	bool						selected = true;	// 選択済みフラグ

	void Awake()
	{
		automata = Automata.Instantiate(charPos).GetComponent<Automata>();
		automata.sprite.gameObject.SetActive(false);
	}
	
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{

	}
	
	/// <summary>
	/// Tells the parent dialog which slot was chosen and clears the NEW mark for good, so later
	/// SetSelect calls keep it hidden.
	/// </summary>
	public void click()
	{
		// 決定ボタンの表示
		parentDialog.SetSelectIndex(index, true);

		// NEWの削除
		newMark.SetActive(false);
		
		// NEWフラグも消す
		isNew = false;
	}
	
	/// <summary>
	/// The selection mark is toggled even on empty slots. The character sprite, tint, NEW mark and
	/// animation status are applied only to filled slots.
	/// </summary>
	public void SetSelect(bool b)
	{
		this.selected = b;
		
		selectMark.gameObject.SetActive(b);

		if(empty)
			return;

		automata.sprite.gameObject.SetActive(true);
		automata.SetColor(isUnlocked);
		
		newMark.SetActive(isNew);

		automata.status = (b ? Consts.AutomataStatus.CHARACTER_SELECT : Consts.AutomataStatus.LAND);
	}

	/// <summary>
	/// Must run before SetSelect for the unlock tint and the NEW mark to reflect this character.
	/// </summary>
	public void SetCharaType(Character character, int unlockFlag)
	{
		if(empty)
			return;

		automata.character = character;

		// 解禁フラグ
		if(unlockFlag != Define.AUTOMATA_UNLOCK_CLOSE){
			isUnlocked = true;
		}else{
			isUnlocked = false;
		}
		// The debug switch unlocks every slot, but the NEW flag still follows unlockFlag.
		if(Define.DEBUG_ALLCHARA)
		{
			isUnlocked = true;
		}
		// NEWフラグ
		if(unlockFlag == Define.AUTOMATA_UNLOCK_NEW){
			isNew = true;
		}else{
			isNew = false;
		}
		
	}

	public void SetEmpty(bool flg)
	{
		this.empty = flg;
		comingsoon.SetActive(flg);
	}

}
