/*
 * Tracks which user sits on which seat. A seat's position in the list is its id, and Seat.MASTER
 * marks the master seat. UserJoin either takes the given seat, clearing the user's previous seat,
 * or, with -1, the first free seat of the matching kind. A null result means no seat was taken.
 */
using System.Collections.Generic;
using Assets.Scripts.XocDia.Controllers.Entity;
using UnityEngine;

public class SeatManager
{
    List<Seat> seats = new List<Seat>();

    public SeatManager()
    {
    }

    public void initSeat(List<Seat> seats)
    {
        this.seats = seats;
    }

    public Seat getSeat(int seatId)
    {
        // The seat id indexes the list directly, so ids must match list positions.
        return seats[seatId];
    }

    public List<Seat> getSeats()
    {
        return seats;
    }

    /**
     * User join slot
     * @param userId
     * @param seatId
     */
    public Seat UserJoin(string userId, int seatId)
    {
        if (seatId == -1)
        {
            Debug.LogError("User STAND: " + userId);
            // addUser takes the first available seat whose kind, master or not, matches
            // IsMaster(seatId).
            return addUser(userId, IsMaster(seatId));
        }

        var seat = getSeat(seatId);
        // The seat must be free, and a request for the master seat succeeds only if the seat found
        // there is the master one; an occupied seat gives null.
        if (seat.Available() && (!IsMaster(seatId) || seat.id == Seat.MASTER))
        {
            // The old seat is freed only on success, so the user never holds two seats through
            // this path.
            var seatOld = GetSeatForUserId(userId);
            if (seatOld != null)
            {
                seatOld.userId = null;
            }

            seat.userId = userId;            
            return seat;
        }

        return null;
    }

    private bool IsMaster(int seatId)
    {
        return seatId == Seat.MASTER;
    }

    private Seat addUser(string userId, bool master)
    {
        var length = seats.Count;
        for (var i = 0; i < length; i++)
        {
            var seat = seats[i];

            if (seat.Available() && (master ? seat.id == Seat.MASTER : seat.id != Seat.MASTER))
            {
                seat.userId = userId;
                    return seat;
            }
        }

        return null;
    }

    public Seat GetSeatForUserId(string userId)
    {
        var length = seats.Count;
        for (var i = 0; i < length; i++)
        {
            var seat = seats[i];

            // Only occupied seats are checked, so a user with no seat gives null.
            if (!seat.Available() && seat.userId == userId)
            {
                return seat;
            }
        }

        return null;
    }
}
