/*
 * Declares shared API pieces: a delegate taking an argument with its argument and result types, a
 * channel exposing requesting and responded message streams, and two enums.
 */
using System;
using System.Threading.Tasks;

namespace GeneratedCommon.Api
{
    public delegate Task<object> DummyLogin(
        object argument,
        Type argumentType,
        Type resultType);

    public interface IMessageChannel
    {
        IObservable<ApiClientMessage> Requesting { get; }
        IObservable<ApiClientMessage> Responded { get; }
    }

    public enum HttpClientExceptionType
    {
        Others,
        UnexpectedConnection,
        OutOfSignalArea,
    }

    public enum ParameterMode
    {
        None,
        Cookie,
        HttpHeader,
        PostParameter,
    }
}
