/*
 * Declares the AgencyIsUp record on top of IsUpCommand, adding no members.
 */
using dalrimex.Bus.Saga.Contracts;

namespace dalrimex.Agency.Core;

    public record AgencyIsUp : IsUpCommand;
