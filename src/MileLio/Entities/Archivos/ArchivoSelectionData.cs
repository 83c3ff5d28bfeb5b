/*
 * Holds the identifying and descriptive data of one uploaded file: its reference, the uploading
 * user's identifier, name, description and upload date. The constructor fills every property from
 * its arguments.
 */
using System;

namespace MileLio.Entities.Archivos {
    public class ArchivoSelectionData {
        public long Ref { get; set; }
        public string NombreDelArchivo { get; set; }
        public string Descripcion { get; set; }
        public DateTime FechaDeSubida { get; set; }
        public long Usuario { get; set; }

        public ArchivoSelectionData(long id, long idUsuario, string nombre, string desc, DateTime fSubida) {
            Ref = id;
            Usuario = idUsuario;
            NombreDelArchivo = nombre;
            Descripcion = desc;
            FechaDeSubida = fSubida;
        }
    }
}
