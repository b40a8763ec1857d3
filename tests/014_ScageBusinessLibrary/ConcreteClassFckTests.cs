using ScageBusinessLibrary.Wall;

namespace Tests.ScageBusinessLibrary;

public class ConcreteClassFckTests
{
    /// <summary>
    /// Choosing a concrete class on the materials page (the view model sets the design
    /// parameters' ConcreteName) gives the class's Fck, and the values derived from it follow.
    /// </summary>
    [Fact]
    public void ConcreteClassChoiceGivesItsFck()
    {
        var wall = new WallMaterial(new Concrete(), new Steel());

        wall.ConcreteDesignParameters.ConcreteName = "C90/105";

        Assert.Equal(90, wall.ConcreteDesignParameters.Fck.Value.Megapascals, 9);
        Assert.Equal(0.30 * Math.Pow(90, 2.0 / 3), wall.ConcreteDesignParameters.Fctm.Value.Megapascals, 6);
    }
}
