/// <summary>
/// Request types the scene, challenge, mentorship and homeland managers send, and the replies they
/// wait for.
/// </summary>
public static class MessageID
{
    /// <summary>
    /// Each reply is its request plus 10000; for example, REQSCENEDATAREQ 2000 pairs with
    /// REQSCENEDATAREP 12000. FUBEN_TELEPORT_REQ, FIELD_REQ and TRIGGER_EVENT_REQ have no reply
    /// constant in this class. All values are short because Message is constructed with a short
    /// type.
    /// </summary>
    public const short REQSCENEDATAREQ = 2000;
    public const short REQSCENEDATAREP = 12000;
    public const short FUBEN_REQ = 2001;
    public const short FUBEN_REP = 12001;
    public const short FUBEN_TELEPORT_REQ = 2002;
    public const short FIELD_REQ = 2042;
    public const short CHUANSONGREQ = 2111;
    public const short CHUANSONGREP = 12111;
    public const short TRIGGER_EVENT_REQ = 2235;
    /// <summary>
    /// The challenge codes go from 4600 to 4601 and then jump to 4605. ChallengeInitAwardReq has no
    /// Res constant here, while ChallengeGetAwardRes, 14607, answers 4607.
    /// </summary>
    public const short ChallengeDataReq = 4600;
    public const short ChallengeDataRes = 14600;
    public const short ChallengeStartReq = 4601;
    public const short ChallengeStartRes = 14601;
    public const short ChallengeBuyNumReq = 4605;
    public const short ChallengeBuyNumRes = 14605;
    public const short ChallengeInitAwardReq = 4606;
    public const short ChallengeGetAwardReq = 4607;
    public const short ChallengeGetAwardRes = 14607;
    /// <summary>
    /// The mentorship requests from 5300 to 5314 are consecutive and are listed without reply
    /// constants.
    /// </summary>
    public const short MentorshipInitReq = 5300;
    public const short MentorshipGetSelfDataReq = 5301;
    public const short MentorshipInheritReq = 5302;
    public const short MentorshipExerciseReq = 5303;
    public const short MentorshipInitiativeExitReq = 5304;
    public const short MentorshipEnforceExitReq = 5305;
    public const short MentorshipGraduationReq = 5306;
    public const short MentorshipGetRoundupDataReq = 5307;
    public const short MentorshipRegisterMasterReq = 5308;
    public const short MentorshipRegisterPrenticeReq = 5309;
    public const short MentorshipCancelRegisterReq = 5310;
    public const short MentorshipApprenticeReq = 5311;
    public const short MentorshipReplyApprenticeReq = 5312;
    public const short MentorshipRecruitReq = 5313;
    public const short MentorshipReplyRecruitReq = 5314;
    /// <summary>
    /// The homeland names have no Req suffix. The run goes from FacilityLevelUpNeed 5812 to
    /// BeginStealCmd 5814 and ends at GetAllBaitCmd 5824.
    /// </summary>
    public const short GetAllHomeland = 5800;
    public const short CreateHomeland = 5801;
    public const short EnterHomeland = 5802;
    public const short UnlockCroplandNeed = 5803;
    public const short LevelupCroplandNeed = 5804;
    public const short GetAllCroplandInfo = 5805;
    public const short PlantCropNeed = 5806;
    public const short GatherCropNeed = 5807;
    public const short InitWarehouse = 5808;
    public const short InitShop = 5809;
    public const short BuySingleFacility = 5810;
    public const short SetFacilitysPos = 5811;
    public const short FacilityLevelUpNeed = 5812;
    public const short BeginStealCmd = 5814;
    public const short FinishStealCmd = 5815;
    public const short StealCmd = 5816;
    public const short GetAllFishpondInfo = 5817;
    public const short BuyFishpondNeed = 5818;
    public const short PlantFry = 5819;
    public const short GatherFish = 5820;
    public const short BeginFishCmd = 5821;
    public const short FinishFishCmd = 5822;
    public const short InteruptFishingCmd = 5823;
    public const short GetAllBaitCmd = 5824;
}
