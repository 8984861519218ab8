/*
 * Persists mission scores in a serializable list keyed by mission id and a type number (0, 1 and
 * 2, used by the N, E and C wrappers). The list is written as one record under STORAGE with the
 * same Base64 binary path as StorageItem. MasterLoad or Reset must run before the other calls,
 * since only they give data a list. Each score is stored as its value plus a salt from
 * Utility.SprinkleSalt and read back through Utility.Convert with that salt. The rank and star
 * getters compare the read-back score with the stored rateMAX.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public sealed class StorageMission
{
	[System.Serializable]
	public struct GameData //!< データ構造体
	{
		public int 							version;		//!< バージョン
		public List<MissionScore>			missionScores;	//!< ミッションスコア

		public GameData(int version)
		{
			this.version = version;
			missionScores = new List<MissionScore>();
		}
	}

	//! ミッションスコア
	[System.Serializable]
	public struct MissionScore
	{
		public int			id;			//!< ID
		public int			type;		//!< タイプ
		public long			score;		//!< スコア
		public long			rateMAX;	//!< レートの最大値
		public int			depth;		//!< 深さ

		/// <summary>
		/// Replaced with a new value from Utility.SprinkleSalt on every save of the entry, so the
		/// stored score changes even when the real score does not.
		/// </summary>
		public int			salt;		//!< スコアの値に加える塩の種

		public MissionScore(int id)
		{
			this.id = id;
			this.type = 0;
			this.score = 0;
			this.depth = 0;
			this.salt = 0;
			this.rateMAX = 0;
		}
	}

	/// <summary>
	/// missionScores is null in this default struct until MasterLoad or Reset replaces it.
	/// </summary>
	private GameData							data;

	private static readonly string				STORAGE					= "StorageMission";		//!< ストレージ

	private static readonly string[]			HASH					= {"KEY_1","KEY_2","KEY_3","KEY_4","KEY_5"};

	// ------------------------------------------------------------------------
	// セーブ
	// ------------------------------------------------------------------------

	// セーブ
	public void MasterSave()
	{
		Save(STORAGE, data);
	}

	// ------------------------------------------------------------------------
	// ロード
	// ------------------------------------------------------------------------

	//! ロード
	public void MasterLoad()
	{
		if(Define.DEBUG_STORAGE_RESET || Define.DEBUG_MISSION_RESET)
		{
			data = new GameData(Define.STORAGE_VRESION);
		}
		else
		{
			data = Load<GameData>(STORAGE);

			// A missing record deserializes as version 0 and is replaced with an empty one; an
			// older version number is raised without touching the scores, and a newer one is kept
			// as is.
			if(data.version <= 0)
			{
				data = new GameData(Define.STORAGE_VRESION);
			}
			else if(data.version < Define.STORAGE_VRESION)
			{
				data.version = Define.STORAGE_VRESION;
			}
		}
		MasterSave();
	}
	//! リセット
	public void Reset()
	{
		data = new GameData(Define.STORAGE_VRESION);
		MasterSave();
	}

	// ------------------------------------------------------------------------
	// Public関数
	// ------------------------------------------------------------------------

	//! ミッションのセーブ
	public void SaveScore(int id, int type, long score, long rateMAX, int depth)
	{
		bool isDirty = false;
		// Every entry with the same id and type is updated, since the loop does not break.
		for(int i = 0;i < data.missionScores.Count;++i)
		{
			MissionScore mission = data.missionScores[i];
			if(mission.id == id && mission.type == type)
			{
				long scoreOld = Utility.Convert(mission.score, mission.salt);

				// A score above Define.SCORE_MAX stores SCORE_MAX and a negative score stores 0,
				// whatever the old value; otherwise the larger score wins, so old 500 with new 300
				// keeps 500, and new 800 stores 800.
				if(score > Define.SCORE_MAX)
				{
					scoreOld = Define.SCORE_MAX;
				}
				else if(score < 0)
				{
					scoreOld = 0;
				}
				else if(score > scoreOld)
				{	// 上書き
					scoreOld = score;
				}

				mission.type = type;
				mission.salt = Utility.SprinkleSalt();
				mission.score = scoreOld + mission.salt;
				// rateMAX and depth always take the latest call's values, even when the score is
				// not raised.
				mission.rateMAX = rateMAX;
				mission.depth = depth;

				data.missionScores[i] = mission;
				isDirty = true;
			}
		}

		if(isDirty == false)
		{	// 新規
			MissionScore mission = new MissionScore(id);
			mission.type = type;
			mission.salt = Utility.SprinkleSalt();
			mission.score = score + mission.salt;
			mission.rateMAX = rateMAX;
			mission.depth = depth;
			
			data.missionScores.Add(mission);
		}

		// Each score save writes the whole mission record to storage.
		MasterSave();
	}
	public void SaveScoreN(int id, long score, long rateMAX)
	{
		SaveScore(id, 0, score, rateMAX, 0);
	}
	public void SaveScoreE(int id, long score, int depth)
	{
		SaveScore(id, 1, score, 0, depth);
	}
	public void SaveScoreC(int id, long score, int depth)
	{
		SaveScore(id, 2, score, 0, depth);
	}

	//! ミッションスコアの取得
	public long LoadScore(int id, int type)
	{
		long result = 0;

		for(int i = 0;i < data.missionScores.Count;++i)
		{
			MissionScore mission = data.missionScores[i];
			if(mission.id == id && mission.type == type)
			{
				// If several entries match, the last one in the list decides; with none, the
				// result is 0.
				result = Utility.Convert(mission.score, mission.salt);
			}
		}

		return result;
	}
	//! ハイミッションスコアの取得
	public long LoadHiScore(int id, int type)
	{
		long result = 0;
		
		for(int i = 0;i < data.missionScores.Count;++i)
		{
			MissionScore mission = data.missionScores[i];
			// Takes the highest read-back score among all entries of the given type, with 0 when
			// none exceeds it.
			if(mission.type == type)
			{
				long score = Utility.Convert(mission.score, mission.salt);
				if(result < score)
				{
					result = score;
				}
			}
		}
		
		return result;
	}
	public long LoadScoreN(int id)
	{
		return LoadScore(id, 0);
	}
	public long LoadHiScoreN(int id)
	{
		return LoadHiScore(id, 0);
	}
	public long LoadScoreE(int id)
	{
		return LoadScore(id, 1);
	}
	public long LoadHiScoreE(int id)
	{
		return LoadHiScore(id, 1);
	}
	public long LoadScoreC(int id)
	{
		return LoadScore(id, 2);
	}
	public long LoadHiScoreC(int id)
	{
		return LoadHiScore(id, 2);
	}

	//! ミッションレートの取得
	public int LoadRate(int id)
	{
		int result = 0;

		for(int i = 0;i < data.missionScores.Count;++i)
		{
			MissionScore mission = data.missionScores[i];
			if(mission.id == id && mission.type == 0)
			{
				long score = Utility.Convert(mission.score, mission.salt);
				long rateMAX = mission.rateMAX;
				// With rateMAX 1000, a score of 1000 gives rank 1, 600 gives 2 and 400 gives 3; a
				// mission with no type-0 entry gives 0.
				if(score >= rateMAX * 1.0f)
				{
					result = 1;
				}
				else if(score >= rateMAX * 0.5f)
				{
					result = 2;
				}
				else
				{
					result = 3;
				}
				break;
			}
		}

		return result;
	}
	//! ミッション深さの取得
	public int LoadDepth(int id)
	{
		int result = 0;
		
		for(int i = 0;i < data.missionScores.Count;++i)
		{
			MissionScore mission = data.missionScores[i];
			if(mission.id == id && mission.type == 1)
			{
				// The depth from the last matching type-1 entry is returned, or 0 when there is
				// none.
				result = mission.depth;
			}
		}

		return result;
	}
	public int LoadDepthC(int id)
	{
		int result = 0;
		
		for(int i = 0;i < data.missionScores.Count;++i)
		{
			MissionScore mission = data.missionScores[i];
			if(mission.id == id && mission.type == 2)
			{
				// Same as LoadDepth, but for type-2 entries.
				result = mission.depth;
			}
		}
		
		return result;
	}

	//! スターカウントの取得
	public int GetStarCount(int startId)
	{
		int result = 0;
		int count = 0;
		// Walks the list in stored order and expects ids startId, startId+1 and so on; count only
		// advances when the next expected type-0 id is found, so an id stored before its
		// predecessor is skipped, and no more than Define.STAGE_COUNT stages are counted.
		for(int i = 0;i < data.missionScores.Count;++i)
		{
			if(count < Define.STAGE_COUNT)
			{
				MissionScore mission = data.missionScores[i];
				if(mission.id == startId + count && mission.type == 0)
				{
					long score = Utility.Convert(mission.score, mission.salt);
					long rateMAX = mission.rateMAX;
					// Three stars at or above rateMAX, two at half, one above zero; ids 10 and 11
					// with rateMAX 100 and scores 100 and 60 add up to 5.
					if(score >= rateMAX * 1.0f)
					{
						result += 3;
					}
					else if(score >= rateMAX * 0.5f)
					{
						result += 2;
					}
					else if(score > rateMAX * 0.0f)
					{
						result += 1;
					}
					++count;
				}
			}
		}
		return result;
	}

	// ------------------------------------------------------------------------
	// Private関数
	// ------------------------------------------------------------------------

	private void Save<T>(string prefKey, T serializableObject)
	{
		// Same storage path as StorageItem.Save: BinaryFormatter, Base64, EncryptedPlayerPrefs
		// with the HASH keys, then PlayerPrefs.Save.
		SetEnvironmentVariables();
		EncryptedPlayerPrefs.keys = HASH;
		MemoryStream memoryStream = new MemoryStream();
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		binaryFormatter.Serialize(memoryStream, serializableObject);
		EncryptedPlayerPrefs.SetString(prefKey, System.Convert.ToBase64String(memoryStream.ToArray()));
		PlayerPrefs.Save();
	}
	
	private T Load<T>(string prefKey)
	{
		SetEnvironmentVariables();
		EncryptedPlayerPrefs.keys = HASH;
		// A missing key or an empty string returns default(GameData), which MasterLoad recognises
		// by its version of 0.
		if(!EncryptedPlayerPrefs.HasKey(prefKey))
		{
			return default(T);
		}
		
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		string tmp = EncryptedPlayerPrefs.GetString(prefKey);
		if(tmp.Length <= 0)
		{
			return default(T);
		}
		
		MemoryStream memoryStream = new MemoryStream(System.Convert.FromBase64String(tmp));
		if(memoryStream == null)
		{
			return default(T);
		}
		return (T)binaryFormatter.Deserialize(memoryStream);
	}

	private void SetEnvironmentVariables()
	{
	}
}
