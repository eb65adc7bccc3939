-- Creates the two databases that the program reads and writes, with the tables and view that its
-- SQL names. Run it once on the SQL Server that App.config points at, e.g.
--   sqlcmd -S localhost -E -i CreateDatabases.sql
-- Column types suit the model properties of the same name, since ORM.DataSetToIList assigns the
-- values without conversion: character columns for strings, int, decimal and datetime otherwise.

CREATE DATABASE jalvarix;
GO
CREATE DATABASE LANDETEC2019;
GO

USE LANDETEC2019;
GO
-- Production orders; a maintenance record needs its sheet_lot here.
CREATE TABLE opur_pur2 (
    sheet_lot varchar(100) NOT NULL PRIMARY KEY
);
GO

USE jalvarix;
GO
-- Printer models (DAL_PrinterInfo).
CREATE TABLE tb_sn_rule (
    serial_number varchar(20) NOT NULL PRIMARY KEY,
    internal_model nvarchar(100) NULL,
    external_model nvarchar(100) NULL,
    series nvarchar(50) NOT NULL DEFAULT '',
    printer_dpi int NOT NULL DEFAULT 203,
    support_flag varchar(10) NULL,
    blue_support_flag varchar(10) NOT NULL DEFAULT '0',
    usb_support_flag varchar(10) NULL,
    wifi_support_flag varchar(10) NULL
);

-- Defect groups and defects (DAL_Unphenomenonac, Dal_Unphenomenonac1).
CREATE TABLE t_unphenomenonac (
    id varchar(50) NOT NULL PRIMARY KEY,
    unphenomenonac_no varchar(20) NOT NULL,
    unphenomenonac nvarchar(200) NULL
);

CREATE TABLE t_unphenomenonac1 (
    id varchar(50) NOT NULL PRIMARY KEY,
    unphenomenonac_no varchar(20) NOT NULL,
    unphenomenonac nvarchar(200) NULL,
    unphenomenonac_no1 varchar(20) NULL,
    unphenomenonac1 nvarchar(200) NULL
);

-- Defect registrations and their QC copy (Dal_PrinterMaintenance).
CREATE TABLE t_printer_maintenance (
    id varchar(50) NOT NULL PRIMARY KEY,
    sheet_date datetime NOT NULL,
    sheet_no varchar(100) NULL,
    line varchar(50) NULL,
    sheet_lot varchar(100) NULL,
    unphenomenonac varchar(20) NULL,
    unphenomenonac1 varchar(20) NULL,
    qty decimal(18, 2) NOT NULL DEFAULT 0,
    reason_analysis nvarchar(500) NULL,
    maintenance_record nvarchar(500) NULL,
    maintenance_man nvarchar(50) NULL,
    rem nvarchar(500) NULL,
    mac varchar(200) NULL,
    mac_new varchar(200) NULL,
    pur_lot_no int NOT NULL DEFAULT 0,
    isQC varchar(10) NULL
);

CREATE TABLE t_printer_maintenance_qc (
    id varchar(50) NOT NULL PRIMARY KEY,
    sheet_date datetime NOT NULL,
    sheet_no varchar(100) NULL,
    line varchar(50) NULL,
    sheet_lot varchar(100) NULL,
    unphenomenonac varchar(20) NULL,
    unphenomenonac1 varchar(20) NULL,
    qty decimal(18, 2) NOT NULL DEFAULT 0,
    reason_analysis nvarchar(500) NULL,
    maintenance_record nvarchar(500) NULL,
    maintenance_man nvarchar(50) NULL,
    rem nvarchar(500) NULL,
    mac varchar(200) NULL,
    mac_new varchar(200) NULL,
    pur_lot_no int NOT NULL DEFAULT 0
);

-- MAC addresses in production (DAL_MacWip).
CREATE TABLE tb_mac_wip (
    id varchar(50) NOT NULL PRIMARY KEY,
    pur_lot varchar(100) NULL,
    mac varchar(50) NULL,
    datetime datetime NULL,
    rem nvarchar(500) NULL,
    version varchar(40) NULL,
    line_code varchar(50) NULL,
    update_time datetime NULL DEFAULT GETDATE()
);

-- SNs to write, by production lot (DAL_WmsCollectSN).
CREATE TABLE tb_wms_collect_sn1 (
    id varchar(200) NOT NULL PRIMARY KEY,
    sn_no varchar(200) NOT NULL DEFAULT '',
    sheet_qty decimal(18, 2) NOT NULL DEFAULT 0,
    pur_lot varchar(100) NULL,
    type_name nvarchar(50) NULL,
    type_name1 nvarchar(50) NULL,
    user_no varchar(20) NULL,
    create_time datetime NULL,
    isfinish varchar(10) NULL,
    prod_model varchar(50) NULL,
    isupdate varchar(10) NULL,
    version_lot varchar(40) NOT NULL DEFAULT '',
    cust_item_no varchar(500) NOT NULL DEFAULT '',
    citem_rfid_no varchar(20) NULL,
    citem_rfid_no1 varchar(20) NULL,
    ord_sheet_qty decimal(28, 6) NOT NULL DEFAULT 0,
    cust_type varchar(500) NOT NULL DEFAULT '',
    item_no varchar(200) NOT NULL DEFAULT '',
    part_name varchar(100) NOT NULL DEFAULT '',
    part_spec varchar(500) NULL,
    version1 varchar(40) NULL,
    code_q nvarchar(80) NULL,
    rise1 varchar(50) NOT NULL DEFAULT '',
    mac varchar(50) NULL,
    version varchar(40) NULL,
    update_time datetime NULL,
    Original_serial_number varchar(200) NULL
);

-- Firmware quality requests (DAL_erp_FirmwareVersion).
CREATE TABLE tb_firmware_version (
    id varchar(50) NOT NULL PRIMARY KEY DEFAULT CONVERT(varchar(50), NEWID()),
    create_time datetime NOT NULL,
    cust_item_no varchar(500) NULL,
    cust_type varchar(500) NULL,
    pur_lot varchar(100) NULL,
    item_no varchar(200) NULL,
    part_name varchar(100) NULL,
    part_spec varchar(500) NULL,
    ord_sheet_qty decimal(28, 6) NOT NULL DEFAULT 0,
    version varchar(40) NULL,
    version1 varchar(40) NULL,
    sheet_sta varchar(500) NULL,
    audit_date datetime NULL
);
GO

-- The SN collection as the SN screen reads it (the columns of WmsCollectSNModel).
CREATE VIEW ov_print_bz AS
SELECT id, sn_no, sheet_qty, pur_lot, type_name, type_name1, user_no, create_time, isfinish, prod_model,
       isupdate, version_lot, cust_item_no, citem_rfid_no, citem_rfid_no1, ord_sheet_qty, cust_type, item_no,
       part_name, part_spec, version1, code_q, rise1
FROM tb_wms_collect_sn1;
GO
