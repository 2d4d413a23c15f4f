/*
 * Immutable token string paired with its expiry time, both supplied at construction.
 */
using System;

namespace Dorroza.Authentication.Site;

public class TokenInfo
{
    private readonly DateTimeOffset _expiry;
    private readonly string _token;

    public DateTimeOffset Expiry => _expiry;

    public string Token => _token;

    public TokenInfo(string token, DateTimeOffset expiry)
    {
        _token = token;
        _expiry = expiry;
    }
}
