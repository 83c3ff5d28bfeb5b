using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;

using MileLio.Commons.Interfaces;
using System.Data.Entity.Core.Objects;



namespace MileLio.Common.BL
{
    internal partial class AsientosMgr : BLManager
    {
    }
}
