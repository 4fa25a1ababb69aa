public enum GameMode
{
    普通模式,
    // The chapter mode under the name the revive panel gives it.
    闯关模式 = 普通模式,
    对战模式,
    无尽模式,
    // The chapter mode under the name Boss0_1 gives it.
    MainLine = 普通模式,
}
