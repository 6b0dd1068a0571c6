/*
 * Checks that a HandlerModel subclass fills the parameters registered in AddParameters from the
 * SFSObject passed to its constructor. Array parameters after the rank parameter are sized to
 * rank's length, and missing values take their defaults.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class HandlerModelTests
{
    class Winners : HandlerModel
    {
        public IntArrayParameter rank = new IntArrayParameter("rank", true, true);
        public StringArrayParameter user = new StringArrayParameter("user");
        public DoubleArrayParameter prize = new DoubleArrayParameter("prize");
        public StringParameter title = new StringParameter("title");
        public Winners(SFSObject o) : base(o) { }
        public override void AddParameters() { parameters.Add(rank); parameters.Add(user); parameters.Add(prize); parameters.Add(title); }
    }

    [Fact]
    public void ArraysAfterTheLengthReferenceArePaddedToItsLength()
    {
        EngineLoop.Reset();
        var o = new SFSObject();
        o.PutIntArray("rank", new[] { 1, 2, 3 });
        o.PutUtfStringArray("user", new[] { "a" });
        var h = new Winners(o);
        // rank holds three entries, so the one-element user array is padded with empty strings to
        // three and the absent prize array becomes three zeros.
        Assert.Equal(new[] { "a", "", "" }, h.user.value);
        Assert.Equal(new double[3], h.prize.value);
        Assert.Equal("", h.title.value);
        // With no rank in the object there is no length to pad to, so user stays empty.
        Assert.Empty(new Winners(new SFSObject()).user.value);
    }
}
