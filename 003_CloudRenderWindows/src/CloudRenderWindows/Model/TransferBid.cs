/*
 * Holds config, output and input ids, a user id and a domain string, each exposed as a get/set
 * property over a private field with no checks or conversion.
 */
namespace CloudRenderWindows.Model;

public class TransferBid
{
    /// <summary>
    /// Nothing sets defaults, so unset ids read as 0 and domain reads as null.
    /// </summary>
    private int _config_bid;
    private int _output_bid;
    private int _input_bid;
    private int _inUserId;
    private string _domain;

    public int config_bid
    {
        get
        {
            return _config_bid;
        }
        set
        {
            _config_bid = value;
        }
    }

    public int output_bid
    {
        get
        {
            return _output_bid;
        }
        set
        {
            _output_bid = value;
        }
    }

    public int input_bid
    {
        get
        {
            return _input_bid;
        }
        set
        {
            _input_bid = value;
        }
    }

    public int inUserId
    {
        get
        {
            return _inUserId;
        }
        set
        {
            _inUserId = value;
        }
    }

    public string domain
    {
        get
        {
            return _domain;
        }
        set
        {
            _domain = value;
        }
    }
}
