/*
 * Structure categories, each displayed under its own member name through nameof.
 */
using System.ComponentModel.DataAnnotations;

namespace ScageBusinessLibrary.Options;

public enum EnumStructureType { [Display(Name = nameof(BuildingsAndOthers))] BuildingsAndOthers, [Display(Name = nameof(Bridges))]     Bridges }
