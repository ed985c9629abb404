/*
 * Checks that friendlycode.utofc turns a number into an uppercase code, and that fctou reads it
 * back in any case, reporting through its bool whether the text was recognised.
 */
using Xunit;

public class FriendlyCodeTests
{
    [Fact]
    public void a_session_number_round_trips_through_its_syllables()
    {
        string code = friendlycode.utofc(12345);
        Assert.Equal("TRATROUXOI", code);
        Assert.True(friendlycode.fctou(code.ToLower(), out uint back));
        Assert.Equal(12345u, back);
    }

    [Fact]
    public void zero_still_writes_its_last_group()
    {
        Assert.Equal("TROU", friendlycode.utofc(0));
    }

    [Fact]
    public void text_that_is_no_syllable_is_refused()
    {
        Assert.False(friendlycode.fctou("TRAB", out _));
        // An empty code is accepted and gives uint.MaxValue, not zero.
        Assert.True(friendlycode.fctou("", out uint empty));
        Assert.Equal(uint.MaxValue, empty);
    }
}
