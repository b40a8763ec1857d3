/*
 * Tests the validation framework on a small model. ValidatableWall wraps a Wall, exposes Height
 * and Ratio through validatable properties whose getters read the model, and adds rules to each
 * property. The tests change the wrapped Wall between Validate calls and check Errors, IsValid and
 * FirstError. They also check that the isToCheck switch skips validation, how the equality flag of
 * LengthIsBelowValueRule treats the limit itself, and that a rule throwing from Check does not
 * stop a later Validate from working.
 */
using SydeNo.Validation;
using SydeNo.Validation.Rules;
using UnitsNet;

namespace Tests.SydeNo;

/// <summary>
/// The validation framework as 004/016 use it: a ValidatableModel collects the errors of its
/// validatable properties (found by reflection), each holding rules.
/// </summary>
public class ValidationTests
{
    private class Wall
    {
        public Length Height { get; set; } = Length.FromMeters(5);
        public double Ratio { get; set; } = 0.5;
    }

    private class ValidatableWall : ValidatableModel<Wall>
    {
        public ValidatableWall(Wall wall, Func<bool> isToCheck = null) : base(wall, isToCheck)
        {
            // The lambdas read Model each time they run, so changes made to the Wall after
            // construction are seen by the next Validate.
            Height = new ValidatableProperty<Length>(() => Model.Height);
            // The true argument accepts the 10 m limit itself, so 12 m fails and exactly 10 m
            // passes.
            Height.Validations.Add(new LengthIsBelowValueRule(() => Length.FromMeters(10), true, () => "Height above 10 m"));
            Ratio = new ValidatableProperty<double>(() => Model.Ratio);
            // The one-argument form of the mandatory rules, as 004 calls it.
            Ratio.Validations.Add(new DoubleMandatoryRule(() => "Ratio is needed"));
            Ratio.Validations.Add(new DoubleGreaterThanZeroValidationRule());
        }

        public ValidatableProperty<Length> Height { get; }
        public ValidatableProperty<double> Ratio { get; }
    }

    [Fact]
    public void Validate_CollectsTheMessagesOfTheFailedRules()
    {
        var wall = new Wall();
        var validatable = new ValidatableWall(wall);
        Assert.True(validatable.Validate());
        Assert.Empty(validatable.Errors);

        wall.Height = Length.FromMeters(12);
        wall.Ratio = double.NaN;
        Assert.False(validatable.Validate());
        // Errors holds exactly these two messages, in property order, so the greater-than-zero
        // rule adds no message for the NaN ratio.
        Assert.Equal(new[] { "Height above 10 m", "Ratio is needed" }, validatable.Errors);
        Assert.False(validatable.IsValid);
        Assert.Equal("Height above 10 m", validatable.FirstError);

        wall.Height = Length.FromMeters(10);
        wall.Ratio = 0;
        // 10 m now passes the inclusive limit, and 0 gets past the mandatory rule but not the
        // greater-than-zero rule.
        Assert.False(validatable.Validate());
        // This rule's message is looked up in the Resources assembly.
        Assert.Equal(new[] { "The value must be greater than zero" }, validatable.Errors);
    }

    [Fact]
    public void Validate_SkipsThePropertiesWhenTheModelIsNotToBeChecked()
    {
        // A ratio of −1 would fail the greater-than-zero rule, but isToCheck returning false makes
        // Validate succeed with no errors.
        var validatable = new ValidatableWall(new Wall { Ratio = -1 }, () => false);
        Assert.True(validatable.Validate());
        Assert.Empty(validatable.Errors);
    }

    [Fact]
    public void LengthIsBelowValueRule_AllowsTheLimitOnlyWithEquality()
    {
        var limit = Length.FromMeters(10);
        Assert.True(new LengthIsBelowValueRule(() => limit, true, () => "above").Check(limit));
        var strict = new LengthIsBelowValueRule(() => limit, false, () => "above");
        Assert.False(strict.Check(limit));
        Assert.Equal("above", strict.ValidationMessage);
    }

    /// <summary>
    /// Its Check throws until Throw is cleared. It is inserted first in Ratio's rules so that it
    /// runs before the others.
    /// </summary>
    private class ThrowingRule : IValidationRule<double>
    {
        public bool Throw { get; set; } = true;
        public string ValidationMessage { get; set; }
        public bool Check(double value) => Throw ? throw new InvalidOperationException("rule failed") : true;
    }

    [Fact]
    public void Validate_AfterARuleThrew_ValidatesAgain()
    {
        var wall = new Wall();
        var validatable = new ValidatableWall(wall);
        var throwing = new ThrowingRule();
        validatable.Ratio.Validations.Insert(0, throwing);
        // The exception leaves Validate and is not turned into a validation message.
        Assert.Throws<InvalidOperationException>(() => validatable.Validate());

        throwing.Throw = false;
        wall.Ratio = 0;
        // Once the rule stops throwing, Validate gives the normal result for a ratio of 0 again.
        Assert.False(validatable.Validate());
        Assert.Equal(new[] { "The value must be greater than zero" }, validatable.Errors);
    }
}
