/*
 * Declares map-reduce settings as strings: the map, reduce and finalize code, the find, where and
 * sort conditions and the output format and target, plus a numeric limit and a keep-temp flag.
 */
namespace RenmeTo
{
    public interface IMMapReduce
    {
        string MapCode { get; set; }
        string ReduceCode { get; set; }
        string FinalizeCode { get; set; }
        string ConditionFind { get; set; }
        string ConditionWhere { get; set; }
        string ConditionSort { get; set; }
        int ConditionLimit { get; set; }
        bool KeepTemp { get; set; }
        string Format { get; set; }
        string Out { get; set; }

    }
}
