public enum ConsumeItemIdEnum
{
    // The normal draw's log id; the special draw's is the next one.
    NomalLuckey = (int)LogmentItemEnum.抽奖券_普通,
}
