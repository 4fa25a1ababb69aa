/// <summary>
/// Ad push kinds; SDKManager.GetADType checks a kind against openAdTypes.
/// </summary>
public enum PushType
{
    CarShow,
    ChestResult,
    PushNum_2,
    SelectVideoShow,
    VideoShow,
    selectCapter,
}
