/*
 * Defines six code kinds as integers counting up from zero.
 */
namespace PersonalTaxNet
{
    public enum CodeType
    {
        税局代码 = 0,
        /// <summary>
        /// Members without values count on from the one before, so this is 1 and the last is 5.
        /// </summary>
        国籍代码,
        证照类别,
        学历代码,
        职业代码,
        税目代码
    }
}
