/*
 * Loads fifteen JSON text assets, Json/music_1 to Json/music_15, from Resources into static lists
 * shared by all instances: the play time and block count of each song, and a flattened list of
 * block entries for each song. The lists are filled only while MusicDataListList is empty, so
 * later instances reuse the first load.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class LoadMusicInfo : MonoBehaviour
{
    public static List<List<MusicInfo_New>> MusicDataListList = new List<List<MusicInfo_New>>();
    public static List<int> Music_Block_Count = new List<int>();
    public static List<int> Music_Time = new List<int>();

    /// <summary>
    /// One block entry within a song; index counts from 1 and is_blank holds 1 or 0.
    /// </summary>
    public struct MusicInfo_New {
        public int index;
        public int is_blank;
        public int distance;
    }

    private TextAsset jsonData;

    private string strJsonData;

	private void Awake()
	{
        // The three static lists are appended in step, so position i in each one refers to
        // music_(i+1).
        if (MusicDataListList.Count == 0)
        {
            for (int i = 0; i < 15; i++)
            {
                List<MusicInfo_New> MusicData_New = new List<MusicInfo_New>();
                // Resources.Load returns null for a missing asset, and the next line then throws.
                jsonData = Resources.Load<TextAsset>("Json/music_" + (i + 1));
                strJsonData = jsonData.text;
                JSONNode jsonDataName = JSON.Parse(strJsonData);

                int _musicTime = jsonDataName["musicTime"].AsInt;
                Music_Time.Add(_musicTime);

                int _blockNum = jsonDataName["blockNum"].AsInt;
                Music_Block_Count.Add(_blockNum);

                int _big_blockNum = jsonDataName["bigblockNum"].AsInt;
                int count = 0;
                // Big blocks are numbered from 1, so the keys run from Length_1 to
                // Length_bigblockNum.
                for (int j = 1; j < _big_blockNum + 1; j++)
                {
                    int _length = jsonDataName["Length_" + j].AsInt;
                    // A flagged big block of length L gives one entry with distance L and is_blank
                    // 1, then L-1 entries with distance 1 and is_blank 0. For example, L=3 gives
                    // (index, distance, is_blank) = (1,3,1), (2,1,0), (3,1,0).
                    if (jsonDataName["isLength_" + j].AsInt == 1)
                    {
                        count++;
                        MusicInfo_New m = new MusicInfo_New();
                        m.index = count;
                        m.distance = _length;
                        m.is_blank = 1;
                        MusicData_New.Add(m);
                        for (int k = 0; k < m.distance - 1; k++)
                        {
                            count++;
                            MusicInfo_New n = new MusicInfo_New();
                            n.index = count;
                            n.distance = 1;
                            n.is_blank = 0;
                            MusicData_New.Add(n);
                        }
                    }
                    else
                    {
                        // An unflagged big block of length L gives L entries, each with distance 1
                        // and is_blank 1. A length of 1 or less still gives the single first
                        // entry.
                        count++;
                        MusicInfo_New m = new MusicInfo_New();
                        m.index = count;
                        m.distance = 1;
                        m.is_blank = 1;
                        MusicData_New.Add(m);
                        for (int k = 0; k < _length - 1; k++)
                        {
                            count++;
                            MusicInfo_New n = new MusicInfo_New();
                            n.index = count;
                            n.distance = 1;
                            n.is_blank = 1;
                            MusicData_New.Add(n);
                        }
                    }
                }
                MusicDataListList.Add(MusicData_New);
            }
        }
	}

	private void Start ()
    {

	}

	private void Update ()
    {

	}


}
