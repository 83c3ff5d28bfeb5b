/*
 * Declares a serializable retail customer subtype whose two overrides, navigation cleanup and
 * validation, only call the ClienteRetail versions, so it adds no state or rules of its own here.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MileLio.Commons.Interfaces;
using MileLio.Commons.Utils;
using MileLio.Commons.Exceptions.Validation;

namespace MileLio.Entities
{
    [DataContract(IsReference = true)]
    public partial class ClienteFinalRetail : ClienteRetail
    {

        #region ChangeTracking
        protected override void ClearNavigationProperties() { base.ClearNavigationProperties();  }
        #endregion

        public override void Validate() { base.Validate(); }
    }
}
