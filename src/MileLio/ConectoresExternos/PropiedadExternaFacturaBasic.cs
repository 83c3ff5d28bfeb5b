/*
 * Plain data holder for one external invoice property that the readers fill in and return through
 * Result. The constructor sets the property id and creates an empty DatosAdicionales dictionary,
 * so callers can add entries without a null check. Autorizado starts false and the strings start
 * null until a reader sets them.
 */
using System.Collections.Generic;
using MileLio.Commons.Interfaces;

namespace MileLio.ConectoresExternos
{
    public class PropiedadExternaFacturaBasic : IPropiedadExternaFactura
    {
        #region Constructors

        public PropiedadExternaFacturaBasic(long idPropiedad)
        {
            this.IDPropiedad = idPropiedad;
            this.DatosAdicionales = new Dictionary<string, string>();
        }

        #endregion

        #region IPropiedadExternaFactura Members

        public string Propiedad
        {
            get;
            set;
        }

        public bool Autorizado
        {
            get;
            set;
        }

        public string Resultado
        {
            get;
            set;
        }

        public long IDPropiedad
        {
            get;
            set;
        }

        public Dictionary<string, string> DatosAdicionales
        {
            get;
            set;
        }

        #endregion
    }
}
