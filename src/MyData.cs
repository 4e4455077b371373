/*
 * Plain serializable records for a player's account: MyData holds characters, inventory, rankings
 * and per-map records alongside gold, cash, fatique and timer values. CharacterData fills both the
 * character and inventory lists, and RankData fills both ranking lists.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CharacterData {
    public int pid; // 유저검색인덱스
    public int index; // 캐릭터 순서번호
    public int slotlock; // 슬롯 순서번호
    public int equip; //장착유무)
    public int characterId; // 캐릭터ID
    public int level; // 레벨
    public int currExp; // 현재경험치
}

[Serializable]
public class MyData {
    public int uid;
    public string account;
    public string userID;
    public List<CharacterData> charDataList;
    public List<CharacterData> invenDataList;
    public List<RankData> rankDataList;
    public List<RankData> recommendRankDataList;
    public List<MapInfoData> mapInfoDataList;
    public int gold;
    /// <summary>
    /// fatique and bonusfatique are arrays whose length is not fixed here; it is set by whatever
    /// fills them.
    /// </summary>
    public int[] fatique;
    public int[] bonusfatique;
    public int cash;
    public int tutoCnt;
    public int mapLv;
    public int timer;
    public int onlinetimer;
    public int attendtimer;
    public int attendIdx;
    public List<int> itemList;
    public List<int> OnlineitemList;
    public int[] slot;
    public bool isUnlockStage;
    public bool isInfiniteFatique;
}

[Serializable]
public class RankData {
    public int rank;
    public string account;
    public string userID;
    public int rankOrder;
    public int[] CharID;
    public int[] CharLv;
    public int score;
}

[Serializable]
public class MapInfoData {
    public int pid; // 유저검색인덱스
    public int index; // 맵인덱스
    public int score; // 최고기록
    public int count; // 플레이횟수
    public int condition; //조건
}
