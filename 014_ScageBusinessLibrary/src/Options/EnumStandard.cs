/*
 * Design standards; each Display name equals its member name through nameof.
 */
using System.ComponentModel.DataAnnotations;

namespace ScageBusinessLibrary.Options;

public enum EnumStandard { [Display(Name = nameof(EurocodeFrance))] EurocodeFrance, [Display(Name = nameof(EurocodeUk))] EurocodeUk }
