/*
 * Holds the export choice (image buffer, image file or Excel file) and the target file paths, and
 * validates the paths for the selected kind. CheckIntegrity first checks that the target directory
 * exists. It then checks that the file name fits the kind: .xls or .xlsx for Excel, .png for
 * images.
 */
using System;

namespace QuaviFen.Assistants
{
    public class AssistantExport : Assistant
    {
        #region Properties

        public EnumTypeExport SelectedExport { get; set; }

        public string ImgFile { get; set; }

        public string ExcelFile { get; set; }

        #endregion

        #region Constructors
        public AssistantExport()
        {
            SelectedExport = EnumTypeExport.ImgBuffer;
        }
        #endregion

        #region Methods

        public void CopyFrom(AssistantExport source)
        {
            ExcelFile = source.ExcelFile;
            ImgFile = source.ImgFile;
            SelectedExport = source.SelectedExport;
            ErrorMessages.CopyFrom(source.ErrorMessages);
        }

        /// <summary>
        /// Returns the directory part of the path. It returns null for a null path or for one that
        /// Path.GetDirectoryName rejects with ArgumentException.
        /// </summary>
        private static string GetNormalizedPath(string pathToNormalize)
        {
            try
            {
                return System.IO.Path.GetDirectoryName(pathToNormalize);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        public override bool CheckIntegrity()
        {
            ErrorMessages.Clear();

            string excelPath = GetNormalizedPath(ExcelFile);
            string imgPath = GetNormalizedPath(ImgFile);
            // The two directory checks exclude each other: only the one for the selected kind can
            // add an error, and ImgBuffer passes both.
            if ((SelectedExport == EnumTypeExport.ExcelFile)
                && ((ExcelFile == string.Empty) || (excelPath == null) || !System.IO.Directory.Exists(excelPath)))
            {
                ErrorMessages.Add(Project.Localizer["AssistantExport.Directory", Localization.LocalizedGroup.Erreurs]);
            }
            else
            {
                if ((SelectedExport == EnumTypeExport.ImgFile)
                    && ((imgPath == null) || (ImgFile == string.Empty) || !System.IO.Directory.Exists(imgPath)))
                {
                    ErrorMessages.Add(Project.Localizer["AssistantExport.Directory", Localization.LocalizedGroup.Erreurs]);
                }
            }

            // A null ExcelFile adds the file-name error whatever kind is selected, and the image
            // check in the else branch is then not reached. A null ImgFile likewise adds it once
            // the Excel test passes.
            string excelExt = ExcelFile == null ? null : System.IO.Path.GetExtension(ExcelFile).ToLowerInvariant();
            // Extensions are compared in lower case, so "Out.XLSX" passes. A bare ".xlsx" fails
            // because the name without extension is empty.
            if (ExcelFile == null ||
                (SelectedExport == EnumTypeExport.ExcelFile &&
                 ((excelExt != ".xls" && excelExt != ".xlsx")
                  || System.IO.Path.GetFileNameWithoutExtension(ExcelFile).Equals(string.Empty))))
            {
                ErrorMessages.Add(Project.Localizer["AssistantExport.FileName", Localization.LocalizedGroup.Erreurs]);
            }
            else
            {
                if (ImgFile == null ||
                    (SelectedExport == EnumTypeExport.ImgFile &&
                     (System.IO.Path.GetExtension(ImgFile).ToLowerInvariant() != ".png"
                      || System.IO.Path.GetFileNameWithoutExtension(ImgFile).Equals(string.Empty))))
                {
                    ErrorMessages.Add(Project.Localizer["AssistantExport.FileName", Localization.LocalizedGroup.Erreurs]);
                }
            }

            return !HasError;
        }
        #endregion

    }
}
