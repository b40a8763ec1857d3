/*
 * Validation outcome: error list, joined errors, first error and a validity flag.
 */
using System.Collections.Generic;

namespace SydeNo.Validation;

public interface IValidationResult
{
    List<string> Errors { get; }

    string AllErrorsInOne { get; }

    string FirstError { get; }

    bool IsValid { get; }
}
