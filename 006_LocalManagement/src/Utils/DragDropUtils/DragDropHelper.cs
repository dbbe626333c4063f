/*
 * Packs and reads WPF drag-and-drop payloads. Category nodes, resource item lists and tab messages
 * each go under their own custom format string, and matching Contains, Create and Get helpers
 * check for, wrap and unwrap them. The file-drop checks catch exceptions from the data object, log
 * them and return false instead of throwing. Because the Get methods use `as`, a payload of the
 * wrong type comes back as null.
 */
using LocalManagement.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace LocalManagement.Utils.DragDropUtils
{
    public abstract class DragDropHelper
    {
        /// <summary>
        /// A drag source and its drop target must use the same string, since the Contains and Get
        /// helpers look payloads up only by these keys.
        /// </summary>
        public const string CategoryFormat = "LiuYunKu.MyAdd.Category";
        public const string ResToCategoryFormat = "LiuYunKu.MyAdd.ResToCategory";
        public const string LocalTabFormat = "LiuYunKu.LocalMgnt.TabControl";

        /// <summary>
        /// If the data object throws, the error is logged and the check reports false so the drop
        /// handler keeps going.
        /// </summary>
        public static bool ContainsFilesDropList(DataObject data)
        {
            try
            {
                return data.ContainsFileDropList();
            }
            catch (Exception ex)
            {
                PelneZa.GlobalInfo.Log.Error("ContainsFilesDropList Exception.", ex);
                return false;
            }
        }

        /// <summary>
        /// Returns true at the first listed path that is an existing file. Directories, missing
        /// paths and an empty list give false: for a list of one folder and one existing file, the
        /// loop returns true on the file.
        /// </summary>
        public static bool ContainsFilePathsInDropList(DataObject data)
        {
            System.Collections.Specialized.StringCollection fileCol;
            try
            {
                fileCol = data.GetFileDropList();
            }
            catch (Exception ex)
            {
                PelneZa.GlobalInfo.Log.Error("GetFileDropList Exception.", ex);
                return false;
            }

            foreach (string path in fileCol)
            {
                if (File.Exists(path))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Only tests for a non-null payload, so this is true whatever object type was stored under
        /// the category format.
        /// </summary>
        public static bool ContainsCategory(IDataObject data)
        {
            return data.GetData(CategoryFormat) != null;
        }

        public static DataObject CreateDataObjectForCategory(TreeNode category)
        {
            return new DataObject(CategoryFormat, category);
        }

        /// <summary>
        /// Gives null when the category format holds some other type, such as an InspirationNode,
        /// which uses the same key.
        /// </summary>
        public static TreeNode GetCategoryFromDataObject(IDataObject data)
        {
            return data.GetData(CategoryFormat) as TreeNode;
        }

        /// <summary>
        /// Returns null if the format is absent or its payload is not an InspirationNode.
        /// </summary>
        public static LocalManagement.Models.Inspiration.InspirationNode GetInspirationCategoryFromDataObject(IDataObject data)
        {
            return data.GetData(CategoryFormat) as LocalManagement.Models.Inspiration.InspirationNode;
        }

        public static bool ContainsResToCategory(IDataObject data)
        {
            return data.GetData(ResToCategoryFormat) != null;
        }

        public static DataObject CreateDataObjectForResToCategory(List<ThingInfo> list)
        {
            return new DataObject(ResToCategoryFormat, list);
        }

        /// <summary>
        /// Null when the format is absent or its payload is not a List&lt;ThingInfo&gt;.
        /// </summary>
        public static List<ThingInfo> GetResListFromDataObject(IDataObject data)
        {
            return data.GetData(ResToCategoryFormat) as List<ThingInfo>;
        }

        public static bool ContainsLocalTab(IDataObject data)
        {
            return data.GetData(LocalTabFormat) != null;
        }

        public static DataObject CreateDataObjectForLocalTab(string msg)
        {
            return new DataObject(LocalTabFormat, msg);
        }

        public static string GetLocalTabFromDataObject(IDataObject data)
        {
            // Null when no tab message is present or the stored value is not a string.
            return data.GetData(LocalTabFormat) as string;
        }
    }
}
