using MileLio.Entities;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions;

using MileLio.Commons.Configuration;
using MileLio.Commons.Cache;
using MileLio.Commons.Interfaces;
using System.Data.Objects;



namespace MileLio.Common.BL
{
    internal partial class AsientosMgr : BLManager
    {
    }
}
