/*
 * Creates a T by reflection through its one-argument constructor.
 */
using System;

public static class Generic
{
    /// <summary>
    /// 引数をひとつ取るコンストラクタでTを生成する
    /// </summary>
    public static T Construct<T, TArg>(TArg arg)
    {
        return (T)Activator.CreateInstance(typeof(T), arg);
    }
}
