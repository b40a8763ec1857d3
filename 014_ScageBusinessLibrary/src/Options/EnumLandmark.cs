/*
 * Level reference choices; Personnalized pairs with IProjectInfos.PersonnalizedLandmark.
 */
using System.ComponentModel.DataAnnotations;

namespace ScageBusinessLibrary.Options;

public enum EnumLandmark { Ngf = 0, Nvp = 1, Ngm = 2, Cmg = 3, Ref = 4, Personnalized = 5 }
