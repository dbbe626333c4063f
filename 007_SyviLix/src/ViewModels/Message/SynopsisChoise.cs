/*
 * Holds one settable SynopsisTypes value in its Type property.
 */
using SyviLix.ViewModels.Message.ContentModel;
using System;

namespace SyviLix.ViewModels.Message
{
    public class SynopsisChoise
    {
        public SynopsisTypes Type { get; set; }
    }
}
