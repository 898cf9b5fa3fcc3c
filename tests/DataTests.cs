/*
 * Checks two static helpers without a Game. E-mail validation is tried on a good address, one with
 * a doubled dot, one without an at sign, and an empty string. A Reflect round trip uses a nested
 * object whose enums are written by name.
 */
using Xunit;

/// Rules that need no scene: e-mail validation and the JSON reflection the server data goes through.
public class DataTests
{
	[Fact]
	public void ValidateEmailAcceptsAGoodAddressAndRefusesBadOnes()
	{
		Assert.True(ValidateEmail.validateEmailAddress("player.one@example.com"));
		Assert.False(ValidateEmail.validateEmailAddress("player..one@example.com"));
		Assert.False(ValidateEmail.validateEmailAddress("no-at-sign.example.com"));
		Assert.False(ValidateEmail.validateEmailAddress(""));
	}

	[Fact]
	public void ReflectRoundTripsANestedObjectWithAnEnum()
	{
		ReflectTestObject source = new ReflectTestObject {
			name = "outer", id = 7, x = 1.5f, y = -2f, enum_value = ReflectTestEnum.Two,
			nested_object = new ReflectTestObject { name = "inner", id = 8, enum_value = ReflectTestEnum.One }
		};
		string json;
		Reflect.ToJson(out json, source);
		Assert.Contains("\"enum_value\":\"Two\"", json);

		ReflectTestObject copy;
		Reflect.FromJson(out copy, json);
		// The round trip must give back an object equal to the source, and the nested fields are
		// checked separately as well.
		Assert.True(copy == source);
		Assert.Equal("inner", copy.nested_object.name);
		Assert.Equal(ReflectTestEnum.One, copy.nested_object.enum_value);
	}
}
