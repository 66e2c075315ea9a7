/*
 * Plain data record for a dog: its index, name, average and individual stats, a bet rate per slot
 * and a win count.
 */
using System;
using System.Collections.Generic;

public class DogEntity
{
    public int index { get; set; }
    public String name { get; set; }
    public float statsAverage { get; set; }
    public float statsSpeed { get; set; }
    public float statsStrength { get; set; }
    public float statsAccuration { get; set; }
    public float statsStamina { get; set; }
    public float statsControl { get; set; }
    public List<float> betRates { get; set; }
    public int totalWin { get; set; }
}
