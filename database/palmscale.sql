-- PalmScale: esquema de la base de datos (SQL Server) y datos iniciales.
-- Administrador inicial: admin@palmscale.local / Admin123* (contraseña temporal).
IF DB_ID('palmscale') IS NULL CREATE DATABASE [palmscale];
GO
USE [palmscale];
GO

CREATE TABLE [dbo].[users] (
    [id] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] NVARCHAR(150) NOT NULL,
    [email] NVARCHAR(150) NOT NULL,
    [password] NVARCHAR(255) NOT NULL,
    [password_temporal] BIT NOT NULL DEFAULT 0,
    [created_at] DATETIME NULL DEFAULT GETDATE(),
    [updated_at] DATETIME NULL DEFAULT GETDATE()
);

CREATE TABLE [dbo].[roles] (
    [id] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [slug] NVARCHAR(100) NOT NULL,
    [name] NVARCHAR(100) NOT NULL,
    [permissions] NVARCHAR(MAX) NULL,
    [created_at] DATETIME NULL DEFAULT GETDATE(),
    [updated_at] DATETIME NULL DEFAULT GETDATE()
);

CREATE TABLE [dbo].[role_users] (
    [user_id] INT NOT NULL,
    [role_id] INT NOT NULL,
    PRIMARY KEY ([user_id], [role_id]),
    FOREIGN KEY ([user_id]) REFERENCES [dbo].[users] ([id]) ON DELETE CASCADE,
    FOREIGN KEY ([role_id]) REFERENCES [dbo].[roles] ([id])
);

CREATE TABLE [dbo].[enterprises] (
    [id] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] NVARCHAR(150) NOT NULL,
    [rtn] NVARCHAR(50) NULL,
    [email] NVARCHAR(150) NULL,
    [phone] NVARCHAR(50) NULL,
    [address] NVARCHAR(255) NULL,
    [com] NVARCHAR(50) NULL,
    [unit] NVARCHAR(20) NULL,
    [price] FLOAT NULL,
    [user_id] INT NOT NULL,
    [created_at] DATETIME NULL DEFAULT GETDATE(),
    [updated_at] DATETIME NULL DEFAULT GETDATE(),
    FOREIGN KEY ([user_id]) REFERENCES [dbo].[users] ([id])
);

CREATE TABLE [dbo].[enterprise_users] (
    [id] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [enterprise_id] INT NOT NULL,
    [user_id] INT NOT NULL,
    [created_at] DATETIME NULL DEFAULT GETDATE(),
    [updated_at] DATETIME NULL DEFAULT GETDATE(),
    FOREIGN KEY ([enterprise_id]) REFERENCES [dbo].[enterprises] ([id]),
    FOREIGN KEY ([user_id]) REFERENCES [dbo].[users] ([id]) ON DELETE CASCADE
);

CREATE TABLE [dbo].[customers] (
    [id] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [name] NVARCHAR(150) NOT NULL,
    [rtn] NVARCHAR(50) NULL,
    [email] NVARCHAR(150) NULL,
    [phone] NVARCHAR(50) NULL,
    [address] NVARCHAR(255) NULL,
    [user_id] INT NOT NULL,
    [created_at] DATETIME NULL DEFAULT GETDATE(),
    [updated_at] DATETIME NULL DEFAULT GETDATE(),
    FOREIGN KEY ([user_id]) REFERENCES [dbo].[users] ([id])
);

CREATE TABLE [dbo].[email_settings] (
    [id] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [smtp_server] NVARCHAR(150) NOT NULL,
    [smtp_port] INT NOT NULL,
    [email_address] NVARCHAR(150) NOT NULL,
    [email_password] NVARCHAR(255) NOT NULL,
    [user_id] INT NOT NULL,
    [created_at] DATETIME NULL DEFAULT GETDATE(),
    [updated_at] DATETIME NULL DEFAULT GETDATE(),
    FOREIGN KEY ([user_id]) REFERENCES [dbo].[users] ([id])
);

CREATE TABLE [dbo].[pesajes] (
    [id] INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [operacion] NVARCHAR(50) NULL,
    [placa] NVARCHAR(50) NULL,
    [producto] NVARCHAR(150) NULL,
    [cliente_id] INT NOT NULL,
    [conductor] NVARCHAR(150) NULL,
    [destino] NVARCHAR(150) NULL,
    [procedencia] NVARCHAR(150) NULL,
    [observacion] NVARCHAR(500) NULL,
    [primer_pesada] FLOAT NULL,
    [segunda_pesada] FLOAT NULL,
    [peso_total] FLOAT NULL,
    [efectivo] FLOAT NULL,
    [operador_entrada] INT NOT NULL,
    [operador_salida] INT NULL,
    [enterprise_id] INT NOT NULL,
    [fecha_entrada] DATETIME NULL,
    [fecha_salida] DATETIME NULL,
    [created_at] DATETIME NULL DEFAULT GETDATE(),
    [updated_at] DATETIME NULL DEFAULT GETDATE(),
    FOREIGN KEY ([cliente_id]) REFERENCES [dbo].[customers] ([id]),
    FOREIGN KEY ([operador_entrada]) REFERENCES [dbo].[users] ([id]),
    FOREIGN KEY ([operador_salida]) REFERENCES [dbo].[users] ([id]),
    FOREIGN KEY ([enterprise_id]) REFERENCES [dbo].[enterprises] ([id])
);
GO

INSERT INTO [dbo].[users] ([name], [email], [password], [password_temporal])
VALUES ('Administrador', 'admin@palmscale.local', '$2a$11$ATInb3lYV/1O0NU7MGNJTutww05weu5r2SMjO6K9fvDBOXAuHd2.u', 1);

INSERT INTO [dbo].[roles] ([slug], [name], [permissions])
VALUES ('Super Admin', 'Super Admin', '{"platform.pesaje":"1","platform.control-pesaje":"1","platform.configuracion":"1","platform.enterprise":"1","platform.systems-users":"1","platform.customers":"1","platform.email-setting":"1","platform.enterprise-user":"1"}');

INSERT INTO [dbo].[enterprises] ([name], [rtn], [email], [phone], [address], [com], [unit], [price], [user_id])
VALUES ('PalmScale', '00000000000000', 'admin@palmscale.local', '0000-0000', 'Honduras', '/dev/ttyUSB7', 'kg', 1.5, 1);

INSERT INTO [dbo].[role_users] ([user_id], [role_id]) VALUES (1, 1);

INSERT INTO [dbo].[enterprise_users] ([enterprise_id], [user_id]) VALUES (1, 1);
GO
