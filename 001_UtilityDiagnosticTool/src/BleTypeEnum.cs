namespace UtilityDiagnosticTool
{
    /// <summary>
    /// Values number from zero in declaration order, so inserting a member shifts every later one.
    /// </summary>
    public enum BleTypeEnum
    {
        IVT,
        FEASYCOM,
        XINWU,//芯物
        BOXIN,//博芯
        JL,//杰理
    }
}
