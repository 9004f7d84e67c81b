// Stand-in for the TalkingData game analytics SDK: records the calls, sends nothing (see README).
public static class TDGAMission
{
    public static void OnBegin(string missionId) { TalkingDataGA.Record("TDGAMission.OnBegin", missionId); }
    public static void OnCompleted(string missionId) { TalkingDataGA.Record("TDGAMission.OnCompleted", missionId); }
    public static void OnFailed(string missionId, string cause) { TalkingDataGA.Record("TDGAMission.OnFailed", missionId, cause); }
}
