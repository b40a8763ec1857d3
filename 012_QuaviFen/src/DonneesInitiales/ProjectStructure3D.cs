using QuaviFen.DonneesInitiales;

namespace QuaviFen
{
    public partial class Project
    {
        /// <summary>
        /// Structure de la fouille des projets 3D
        /// </summary>
        public Structure3D Structure3D { get; set; }
    }
}
