/*
 * Holds a shared PersonalApi slot and a style-list lookup that returns null whether isSu is true
 * or false.
 */
using System.Collections.Generic;
using Utils;
using Newtonsoft.Json;
using PelneZa.Models;
using NLog;
using PelneZa.Implements.Api.DynamicMessage;
using PelneZa.Implements.Api.GeneralApi;

namespace PelneZa
{
    public abstract class PersonalApi
    {
        internal static PersonalApi SharedInstance;
        public static List<StyleInfo> GetStyleList(bool isSu)
        {
            return null;
        }
    }
}
