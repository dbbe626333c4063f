using System;
using System.Collections.Generic;

namespace PelneZa.Utils
{
    /// <summary>
    /// 3ds Max versions a model can be saved for, newest first: (shown year, version number).
    /// </summary>
    public static class BaseInfo
    {
        public static List<Tuple<int, int>> SortVersions { get; } = new List<Tuple<int, int>>
        {
            Tuple.Create(2024, 26), Tuple.Create(2023, 25), Tuple.Create(2022, 24), Tuple.Create(2021, 23),
            Tuple.Create(2020, 22), Tuple.Create(2019, 21), Tuple.Create(2018, 20), Tuple.Create(2017, 19),
            Tuple.Create(2016, 18), Tuple.Create(2015, 17), Tuple.Create(2014, 16)
        };
    }
}
