/*
 * Declares the asynchronous contract for a store of local resource records. It covers resolving a
 * database file path, reading, adding, updating and deleting resources and their images, and
 * verifying and merging databases. It also covers creating tables and fields, counting drag-drop
 * uses, and keeping inspiration-to-online relation rows per disk. The two NasExecute overloads
 * take a delegate, and the generic one returns the delegate's value.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace LocalManagement.Utils.DataBase
{
    /// <summary>
    /// The local library store: personal SQLite, enterprise SQLite or enterprise MySQL.
    /// </summary>
    public interface IMyAddDb
    {
        string ResRelDir { get; set; }

        Task<string> GetDbFilePath(string diskName, bool isVerify);

        Task<List<LocalRes>> GetLocalResByUserId(string dbPath, int userId);

        Task<int> GetCountByUserId(string dbPath, int userId);

        Task<List<T>> GetFieldByUserId<T>(string dbPath, int userId, int resType, string field);

        Task<LocalRes> GetNewestLocalRes(LocalRes resInfo);

        /// <summary>
        /// The optional dbFilePath defaults to null, so callers may pass only the resource; the
        /// result is text, not a success flag.
        /// </summary>
        Task<string> AddLocalRes(LocalRes resInfo, string dbFilePath = null);

        Task<bool> DeleteLocalRes(LocalRes resInfo);

        Task<string> UpdateLocalRes(LocalRes resInfo);

        Task<List<LocalResImg>> GetLocalResImageByDb(string dbFilePath);

        Task<List<LocalResImg>> GetNewestLocalResImage(LocalRes resInfo);

        Task<bool> AddLocalResImage(LocalResImg imageInfo, string dbFilePath);

        Task<bool> DeleteLocalResImages(LocalRes resInfo, string imageId = null);

        Task<bool> UpdateLocalResImage(LocalResImg imageInfo);

        Task<string> VerifyAndMergeDataBase(string resDbDir, bool isVerify);

        Task<string> EnsureTableExist(string dbPath);

        Task AddNewFields(string dbPath);

        Task VerifyAllFields(string dbPath);

        Task<int> GetResDragDropCount(string resId);

        Task<List<LocalInspirationOnlineRel>> GetInspirationOnlineRelList(string dbPath);

        Task<bool> AddInspirationOnlineRel(LocalInspirationOnlineRel relInfo, string disk);

        Task<bool> DeleteInspirationOnlineRel(string disk, string resId);

        Task<bool> UpdateInspirationOnlineRel(string disk, string resId, string syncTime);

        /// <summary>
        /// Takes the work as a delegate rather than as data, so the implementation decides how the
        /// action is run.
        /// </summary>
        void NasExecute(Action action);

        T NasExecute<T>(Func<T> func);
    }
}
