/*
 * Keeps the player's progress in step with a remote key-value service. GetPersonInfoWithServer
 * starts six POST requests, each naming a comma-separated set of fields, and hands each reply's
 * data to a Refresh method that copies the values into PersonInfoManager, AchievementManager or
 * ShareManager. When a reply lacks the field its Refresh method checks for, that method uploads
 * the current local values instead, seeding the server. Each Save method builds a small JSON
 * object by string concatenation and passes it to SaveDataToServer, which posts it under the
 * player's user id. GetChallengeRank sends a score to a separate ranking request and reports the
 * returned rank through refreshChallengeRankInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FrameWork;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class DataManager : SingletonMonoBehaviour<DataManager>
{
    /// <summary>
    /// Receives the rank parsed in GetDataBack; it is called only when it has a subscriber and the
    /// reply's data is not null.
    /// </summary>
    public delegate void RefreshChallengeRankInfo(int rank);
    public RefreshChallengeRankInfo refreshChallengeRankInfo = null;
    /// <summary>
    /// Fires at the end of RefreshPersonGameInfo in both branches, so after a first-time upload it
    /// runs while those saves may still be in flight.
    /// </summary>
    public delegate void GetGameInfo();
    public GetGameInfo getGameInfo;

	/// <summary>
	/// Encodes the list as an object keyed by index, not as a JSON array, wrapped under key: for
	/// key "starArray" and the list [3,1] it posts {"starArray":{"0":3,"1":1}}, and an empty list
	/// gives {"starArray":{}}.
	/// </summary>
	void SaveArray(string key,List<int> info)
    {
		string content = "{";
		for(int i = 0;i < info.Count;i++)
		{
			if(i != 0)
			{
                content = content + ",";
			}
			content = content +"\"" + ""+ i + "\":" + info[i];

		}
		content = content + "}";

        content = "{\"" + key + "\":" + content + "}";
		StartCoroutine(SaveDataToServer(content));
    }
	void RefreshAchievementData(JSONNode info)
    {
		// When the field is present, its value is taken as text, parsed a second time, and each
		// element goes through int.Parse; the local list is replaced only after the loop, so a
		// non-numeric entry throws and leaves the old list in place. When the field is missing,
		// the local list is uploaded instead.
		if(info["achievementList"] != null)
		{
			var achievementStr = JSONNode.Parse(info["achievementList"]);
			List<int> achievementList = new List<int>(100);
			for(int i = 0;i < achievementStr.Count; i++)
			{
				achievementList.Add(int.Parse(achievementStr[i]));
			}
			PersonInfoManager.Instance.achievementList.achievementList = achievementList; 
		}else{
			SaveAchievementList();
		}
    }
	void RefrshStarsArray(JSONNode info)
    {
		// Same pattern as RefreshAchievementData: a present field replaces the level star list
		// wholesale, and a missing one makes SaveLevelStar seed the server.
		if(info["starArray"] != null)
		{
			var starStr = JSONNode.Parse(info["starArray"]);
			List<int> starList = new List<int>(100);
			for(int i = 0;i < starStr.Count; i++)
			{
				starList.Add(int.Parse(starStr[i]));
			}
			PersonInfoManager.Instance.gameInfo.levelStarList = starList; 
		}else{
			SaveLevelStar();
		}
    }

	void RefrshOpenBox(JSONNode info)
    {
		// Same pattern for the opened box list, with SaveOpenBox as the seeding upload.
		if(info["openMapBox"] != null)
		{
			var boxStr = JSONNode.Parse(info["openMapBox"]);
			List<int> boxList = new List<int>(100);
			for(int i = 0;i < boxStr.Count; i++)
			{
				boxList.Add(int.Parse(boxStr[i]));
			}
			PersonInfoManager.Instance.boxArray = boxList; 
		}else{
			SaveOpenBox();
		}
    }
	//缺少的字段保留当前值
	int ParseOr(JSONNode node, int value)
	{
		// A field that compares equal to null keeps the passed current value; a field that is
		// present but not numeric still throws from int.Parse.
		return node == null ? value : int.Parse(node);
	}
	//刷新个人基础信息
	void RefreshPersonGameInfo(JSONNode info)
    {
		Debug.Log(info["starArray"]+ " ======info======");
		// A missing diamond field is taken to mean the server holds no record for this player, so
		// every local value is uploaded instead of read.
		if(info["diamond"] == null)
		{
			// Backslashes are escaped before quotes so the backslash added for a quote is not
			// doubled again: the name a"b becomes a\"b, while the reverse order would give a\\"b.
			string content = "{\"nickname\":\"" + PersonInfoManager.Instance.info.nickname.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}";
			StartCoroutine(SaveDataToServer(content));

			
			// Each Save call starts its own POST, so these uploads run side by side and may finish
			// in any order; each writes different fields.
			SaveAdTimeCnt();
			SaveUsedBombCnt();
			SaveUseStarID();
			SaveTimerCnt();
			SaveBombCnt();
			SaveEraserCnt();
			SaveDiamond();
			SaveUseGroundID();
			SaveChouJiangCnt();
			SaveUseBallID();
			SaveChallengeMaxScore();
			SaveTiaoZhanQuanCnt();
			SaveLevelStar();
			SaveAchievementList();
			SaveSignUpInfo();
			SaveOpenBox();
			SaveIsNewPlayer();
			

		}else{
			// Every field falls back to its current local value when absent, so a partial record
			// updates only what it contains.
			PersonInfoManager.Instance.gameInfo.tiaoZhanQuanCnt = ParseOr(info["tiaoZhanQuanCnt"], PersonInfoManager.Instance.gameInfo.tiaoZhanQuanCnt);
			PersonInfoManager.Instance.gameInfo.chouJiangCnt = ParseOr(info["chouJiangCnt"], PersonInfoManager.Instance.gameInfo.chouJiangCnt);
			PersonInfoManager.Instance.gameInfo.diamond = ParseOr(info["diamond"], PersonInfoManager.Instance.gameInfo.diamond);
			PersonInfoManager.Instance.gameInfo.eraserItemCnt = ParseOr(info["eraser"], PersonInfoManager.Instance.gameInfo.eraserItemCnt);
			PersonInfoManager.Instance.gameInfo.bombItemCnt = ParseOr(info["bomb"], PersonInfoManager.Instance.gameInfo.bombItemCnt);
			PersonInfoManager.Instance.gameInfo.timerItemCnt = ParseOr(info["timer"], PersonInfoManager.Instance.gameInfo.timerItemCnt);
			PersonInfoManager.Instance.achievementList.useBallId = ParseOr(info["ballID"], PersonInfoManager.Instance.achievementList.useBallId);
			PersonInfoManager.Instance.achievementList.useStarId = ParseOr(info["starID"], PersonInfoManager.Instance.achievementList.useStarId);
			PersonInfoManager.Instance.achievementList.useGroundId = ParseOr(info["groundID"], PersonInfoManager.Instance.achievementList.useGroundId);
			AchievementManager.Instance.usedBombCnt = ParseOr(info["bombCnt"], AchievementManager.Instance.usedBombCnt);
			AchievementManager.Instance.adTimeCnt = ParseOr(info["adTimeCnt"], AchievementManager.Instance.adTimeCnt);
			PersonInfoManager.Instance.isNewPlayer = ParseOr(info["isNewPlayer"], PersonInfoManager.Instance.isNewPlayer);

			PersonInfoManager.Instance.challengeMaxScore = ParseOr(info["cMaxScore"], PersonInfoManager.Instance.challengeMaxScore);

			PersonInfoManager.Instance.signUpInfo.signDay = ParseOr(info["signUpDay"], PersonInfoManager.Instance.signUpInfo.signDay);
			PersonInfoManager.Instance.signUpInfo.signUpYear = ParseOr(info["signUpYear"], PersonInfoManager.Instance.signUpInfo.signUpYear);
			PersonInfoManager.Instance.signUpInfo.signDayOfYear = ParseOr(info["signUpDayOfYear"], PersonInfoManager.Instance.signUpInfo.signDayOfYear);


			
		}

		if (getGameInfo != null) {
			getGameInfo( );
		}

		Debug.Log("=================111111111111===========GetGameInfo===========");

    }

	public void RefreshTakeTicketInfo(JSONNode info)
	{
		// Only takeTicketCnt decides the branch; when it is present the year and day go straight
		// through int.Parse, so all three must be in the reply.
		if(info["takeTicketCnt"] == null)
		{
           SaveTakeTicketInfo();
		}else{
			PersonInfoManager.Instance.takeTickInfo.cnt = int.Parse(info["takeTicketCnt"]);
			PersonInfoManager.Instance.takeTickInfo.signUpYear = int.Parse(info["takeTicketYear"]);
			PersonInfoManager.Instance.takeTickInfo.signDay = int.Parse(info["takeTicketDay"]);
		}
	}

	public void RefreshShareInfos(JSONNode info)
	{
		// gameShareCnt alone decides the branch for both share records, so when it is missing the
		// plaza and game share info are uploaded together.
		if(info["gameShareCnt"] == null)
		{
           SavePlazaShareInfo();
		   SaveGameShareInfo();
		}else{
			ShareManager.Instance.gameShareInfo.cnt = int.Parse(info["gameShareCnt"]);
			ShareManager.Instance.gameShareInfo.signUpYear = int.Parse(info["gameShareYear"]);
			ShareManager.Instance.gameShareInfo.signDay = int.Parse(info["gameShareDay"]);

			ShareManager.Instance.plazaShareInfo.cnt = int.Parse(info["plazaShareCnt"]);
			ShareManager.Instance.plazaShareInfo.signUpYear = int.Parse(info["plazaShareYear"]);
			ShareManager.Instance.plazaShareInfo.signDay = int.Parse(info["plazaShareDay"]);
		}
	}

	//获取个人信息
	public void GetPersonInfoWithServer()
	{
		// The six coroutines run independently and their callbacks fire in whatever order the
		// replies return; a failed reply, or one whose code is not "0", calls nothing, and the
		// matching local values stay as they were.
		StartCoroutine(GetDataFromServer("tiaoZhanQuanCnt,diamond,signUpDay,signUpYear,signUpDayOfYear,eraser,bomb,timer,ballID,starID,groundID,chouJiangCnt,bombCnt,adTimeCnt,cMaxScore,isNewPlayer", RefreshPersonGameInfo));
		StartCoroutine(GetDataFromServer("achievementList", RefreshAchievementData));
		StartCoroutine(GetDataFromServer("starArray", RefrshStarsArray));
		StartCoroutine(GetDataFromServer("openMapBox", RefrshOpenBox));
		StartCoroutine(GetDataFromServer("gameShareCnt,gameShareYear,gameShareDay,plazaShareCnt,plazaShareYear,plazaShareDay", RefreshShareInfos));
		StartCoroutine(GetDataFromServer("takeTicketCnt,takeTicketYear,takeTicketDay", RefreshTakeTicketInfo));
	}

	/// <summary>
	/// Writes the three ticket fields in one object under the same names RefreshTakeTicketInfo
	/// reads back.
	/// </summary>
	public void SaveTakeTicketInfo()
	{
		string content = "{\"takeTicketCnt\":" + PersonInfoManager.Instance.takeTickInfo.cnt + ",\"takeTicketYear\":" + PersonInfoManager.Instance.takeTickInfo.signUpYear + ",\"takeTicketDay\":" + PersonInfoManager.Instance.takeTickInfo.signDay + "}";
		StartCoroutine(SaveDataToServer(content));
	}

	public void SaveSignUpInfo()
	{
	    string content = "{\"signUpDay\":" + PersonInfoManager.Instance.signUpInfo.signDay + ",\"signUpYear\":" + PersonInfoManager.Instance.signUpInfo.signUpYear + ",\"signUpDayOfYear\":" + PersonInfoManager.Instance.signUpInfo.signDayOfYear + "}";
		StartCoroutine(SaveDataToServer(content));
	}
	public void SavePlazaShareInfo()
	{
        string content = "{\"plazaShareCnt\":" + ShareManager.Instance.plazaShareInfo.cnt + ",\"plazaShareYear\":" + ShareManager.Instance.plazaShareInfo.signUpYear + ",\"plazaShareDay\":" + ShareManager.Instance.plazaShareInfo.signDay + "}";
		StartCoroutine(SaveDataToServer(content));
	}

	public void SaveGameShareInfo()
	{
        string content = "{\"gameShareCnt\":" + ShareManager.Instance.gameShareInfo.cnt + ",\"gameShareYear\":" + ShareManager.Instance.gameShareInfo.signUpYear + ",\"gameShareDay\":" + ShareManager.Instance.gameShareInfo.signDay + "}";
		StartCoroutine(SaveDataToServer(content));
	}


	/// <summary>
	/// isNewPlayer is concatenated as an int, which matches the ParseOr read in
	/// RefreshPersonGameInfo.
	/// </summary>
	public void SaveIsNewPlayer()
	{
		
		string content = "{\"isNewPlayer\":" + PersonInfoManager.Instance.isNewPlayer + "}";
		StartCoroutine(SaveDataToServer(content));
	}

	public void SaveAdTimeCnt()
	{
		string content = "{\"adTimeCnt\":" + AchievementManager.Instance.adTimeCnt + "}";
		StartCoroutine(SaveDataToServer(content));
	}

	public void SaveUsedBombCnt()
	{
		string content = "{\"bombCnt\":" + AchievementManager.Instance.usedBombCnt + "}";
		StartCoroutine(SaveDataToServer(content));
	}

	public void SaveAchievementList()
	{
        SaveArray("achievementList",PersonInfoManager.Instance.achievementList.achievementList);
	}
	public void SaveUseStarID()
	{
        string content = "{\"starID\":" + PersonInfoManager.Instance.achievementList.useStarId + "}";
		StartCoroutine(SaveDataToServer(content));
	}
	public void SaveUseGroundID()
	{
        string content = "{\"groundID\":" + PersonInfoManager.Instance.achievementList.useGroundId + "}";
		StartCoroutine(SaveDataToServer(content));
	}
	public void SaveTiaoZhanQuanCnt()
	{
        string content = "{\"tiaoZhanQuanCnt\":" + PersonInfoManager.Instance.gameInfo.tiaoZhanQuanCnt + "}";
		StartCoroutine(SaveDataToServer(content));
	}
	public void SaveChouJiangCnt()
	{
        string content = "{\"chouJiangCnt\":" + PersonInfoManager.Instance.gameInfo.chouJiangCnt + "}";
		StartCoroutine(SaveDataToServer(content));
	}
	public void SaveChallengeMaxScore()
	{
        string content = "{\"cMaxScore\":" + PersonInfoManager.Instance.challengeMaxScore + "}";
		StartCoroutine(SaveDataToServer(content));
	}
	public void SaveUseBallID()
	{
        string content = "{\"ballID\":" + PersonInfoManager.Instance.achievementList.useBallId + "}";
		StartCoroutine(SaveDataToServer(content));
	}

	public void SaveLevelStar()
	{
		SaveArray("starArray",PersonInfoManager.Instance.gameInfo.levelStarList);
	}

	public void SaveOpenBox()
	{
		SaveArray("openMapBox",PersonInfoManager.Instance.boxArray);
	}

	public void SaveDiamond()
	{
        string content = "{\"diamond\":" + PersonInfoManager.Instance.gameInfo.diamond + "}";
		StartCoroutine(SaveDataToServer(content));
	}
	public void SaveEraserCnt()
	{
        string content = "{\"eraser\":" + PersonInfoManager.Instance.gameInfo.eraserItemCnt + "}";
		StartCoroutine(SaveDataToServer(content));
	}

	public void SaveBombCnt()
	{
        string content = "{\"bomb\":" + PersonInfoManager.Instance.gameInfo.bombItemCnt + "}";
		StartCoroutine(SaveDataToServer(content));
	}

	public void SaveTimerCnt()
	{
        string content = "{\"timer\":" + PersonInfoManager.Instance.gameInfo.timerItemCnt + "}";
		StartCoroutine(SaveDataToServer(content));
	}
	//获取排名数据
	public void GetChallengeRank(int totalScoreValue)
	{
		// The score is sent as its decimal text, so 250 is posted as "250".
		StartCoroutine(GetDataRank(totalScoreValue.ToString(), GetDataBack));
	}
	public void GetDataBack(JSONNode info)
	{
		Debug.Log("======GetDataBack=========="+ info);
		// The ranking reply's data must be a bare integer, because int.Parse throws on anything
		// else.
		if(info != null && refreshChallengeRankInfo != null )
		{
          refreshChallengeRankInfo(int.Parse(info));
		}
	}
	/// <summary>
	/// Posts content with the player's user id as the form key. A transport error is logged and
	/// ends the coroutine; otherwise the response is only logged, so a save the server rejects is
	/// neither retried nor reported.
	/// </summary>
	public IEnumerator SaveDataToServer(string content)
    {
		string url = "https://api.game-backend.example/v1/games/setjfsn";
        WWWForm form = new WWWForm();
        form.AddField("key", PersonInfoManager.Instance.info.userid);
        form.AddField("value", content);
		Debug.Log(content);
        using WWW getData = new WWW(url, form);//将表单通过post提交
        yield return getData;

        if (getData.error != null)
        {
            Debug.Log(getData.error);
            yield break;
        }

        Debug.Log(getData.text);
    }
	/// <summary>
	/// content names the fields to fetch, separated by commas; callback gets only the reply's data
	/// node, and only when code equals the string "0".
	/// </summary>
	public IEnumerator GetDataFromServer(string content,Action<JSONNode> callback)
    {
		string url = "https://api.game-backend.example/v1/games/getjfsn";
        WWWForm form = new WWWForm();
        form.AddField("key", PersonInfoManager.Instance.info.userid);
        form.AddField("value", content);
		Debug.Log(PersonInfoManager.Instance.info.userid + "=key==PersonInfoManager.Instance.info.userid====");
        using (var getData = new WWW(url, form))//将表单通过post提交
        {
            yield return getData;

            if (getData.error != null)
            {
                Debug.Log(getData.error);
                yield break;
            }

            Debug.Log(getData.text);
			JSONNode res = JSONNode.Parse(getData.text);
			string code = res["code"];
			var data = res["data"];
			if (code == "0")
				callback(data);

        }


    }

	/// <summary>
	/// Unlike GetDataFromServer, the form key is a fixed ranking name, not the user id, and
	/// callback receives data whatever the reply's code is.
	/// </summary>
	public IEnumerator GetDataRank(string content,Action<JSONNode> callback)
    {
		string url = "http://api.game-backend.example/v1/games/getjfsnphb";
        WWWForm form = new WWWForm();
        form.AddField("key", "jfsn.phb.cMaxScore");
        form.AddField("value", content);
		Debug.Log(content + "====GetDataRank====");
        using (var getData = new WWW(url, form))//将表单通过post提交
        {
            yield return getData;

            if (getData.error != null)
            {
                Debug.Log(getData.error);
                yield break;
            }

            Debug.Log(getData.text);
			JSONNode res = JSONNode.Parse(getData.text);
			string code = res["code"];
			var data = res["data"];
			callback(data);

        }


    }
	
}
