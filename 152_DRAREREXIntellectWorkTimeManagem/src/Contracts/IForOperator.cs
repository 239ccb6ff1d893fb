/*
 * Declares read-only records that the storage contract hands out: departments, persons, access
 * levels, slaves, operator actions, events, schedules, regions, and per-user department and report
 * assignments. Every member is a get-only string, so code using these interfaces can read the
 * records but never change them.
 */
using System;
using DRAREREX.Intellect.DataTypes;

namespace DRAREREX.Intellect.WorkTimeManagement.Contracts
{
    public interface IDepartment
    {
        String Id { get; }
        String Name { get; }
        String Owner_id {get; }
    }

    public interface IPerson
    {
        String Id { get; }
        String Name { get; }
        /// <summary>
        /// DepartmentId is a string, like IDepartment.Id, and is what ties a person to a
        /// department.
        /// </summary>
        String DepartmentId { get; }
    }

    public interface IAccessLevels
    {
        String Id { get; }
        String Name { get; }
    }

    public interface ISlave
    {
        String Id { get; }
    }

    public interface IOperatorAction
    {
        String Action { get; }
    }

    public interface IEvents
    {
        string Action { get; }
        string Name { get; }
        string ObjectType { get; }
    }

    public interface ISchedule
    {
        string Id { get; }
        string Name { get; }
    }

    public interface IRegion
    {
        string Id { get; }
        string Name { get; }
    }

    public interface IUsersDepartments
    {
        String UserLogin {get;}
        String DepartmentsId { get; }
    }

    public interface IUsersReports
    {
        String UserLogin { get; }
        String Reports { get; }
    }
}
