/*
 * Pairs a token string with the instant it expires.
 */
namespace Dorroza.Communication.Api.Authentication;

internal record AuthToken(string Token, DateTimeOffset Expiration);
